/// <summary>
/// The item table that OutbreakInventoryManager, OutbreakPickupManager and OutbreakInventorySlot read.
/// One row per item type, 0 to 20, indexed like itemSprites. An empty slot (-1) or an unknown type
/// reads as an empty row: no name, no capacity, nothing it can do.
/// </summary>
public class InventoryInfo
{
    /// <summary>
    /// Kind decides most answers below: Weapon can be equipped but not discarded and stays at zero,
    /// Ammo combines and may fill several slots, Medicine can be consumed, and Key and Tool work in
    /// puzzles, though a Key cannot be discarded. The Side Pack and empty rows are None.
    /// </summary>
    private enum Kind { None, Weapon, Ammo, Medicine, Ingredient, Key, Tool }

    /// <summary>
    /// Each table row's unset strings stay empty rather than null, so an unknown id still gives ""
    /// for its name and description.
    /// </summary>
    private class Item
    {
        public string name = "";
        public string description = "";
        public Kind kind;
        public int maxCapacity;
        public bool heals;
        public bool cures;
        public bool combines;
        /// <summary>
        /// -1 marks an item with no tpcItemId of its own; only the six weapons set one, 1 to 6.
        /// </summary>
        public int tpcItemId = -1;
    }

    // Weapons show their loaded rounds and stay in their slot when empty; ammunition of one type
    // merges and spreads over several slots. Painkillers and a Vial make a Remedy, a Coagulant and a
    // Remedy make a First Aid Kit (OutbreakInventoryManager.FinishCombine).
    private static readonly Item[] items =
    {
        new Item { name = "Handgun", description = "A 9mm pistol. The number shows the rounds loaded.", kind = Kind.Weapon, maxCapacity = 15, tpcItemId = 1 },
        new Item { name = "Handgun Ammo", description = "9mm rounds for the handgun.", kind = Kind.Ammo, maxCapacity = 30 },
        new Item { name = "Painkillers", description = "Restores a little health. Combine with a Vial to make a Remedy.", kind = Kind.Medicine, maxCapacity = 1, heals = true, combines = true },
        new Item { name = "Shotgun", description = "A pump-action shotgun. The number shows the shells loaded.", kind = Kind.Weapon, maxCapacity = 8, tpcItemId = 2 },
        new Item { name = "Shotgun Shells", description = "12 gauge shells for the shotgun.", kind = Kind.Ammo, maxCapacity = 12 },
        new Item { name = "Rifle", description = "A semi-automatic rifle. The number shows the rounds loaded.", kind = Kind.Weapon, maxCapacity = 20, tpcItemId = 3 },
        new Item { name = "Rifle Ammo", description = "Rounds for the rifle.", kind = Kind.Ammo, maxCapacity = 60 },
        new Item { name = "Flare Gun", description = "Fires burning flares. The number shows the flares loaded.", kind = Kind.Weapon, maxCapacity = 7, tpcItemId = 4 },
        new Item { name = "Flares", description = "Flares for the flare gun.", kind = Kind.Ammo, maxCapacity = 6 },
        new Item { name = "Knife", description = "A combat knife. It never runs out.", kind = Kind.Weapon, maxCapacity = 1, tpcItemId = 5 },
        new Item { name = "Vial", description = "A vial of medicine. Combine with Painkillers to make a Remedy.", kind = Kind.Ingredient, maxCapacity = 1, combines = true },
        new Item { name = "Coagulant", description = "Stops bleeding. Combine with a Remedy to make a First Aid Kit.", kind = Kind.Medicine, maxCapacity = 1, cures = true, combines = true },
        new Item { name = "Aid Spray", description = "Fully restores health.", kind = Kind.Medicine, maxCapacity = 1, heals = true },
        new Item { name = "Remedy", description = "Fully restores health. Combine with a Coagulant to make a First Aid Kit.", kind = Kind.Medicine, maxCapacity = 1, heals = true, combines = true },
        new Item { name = "First Aid Kit", description = "Fully restores health and stops bleeding.", kind = Kind.Medicine, maxCapacity = 1, heals = true, cures = true },
        new Item { name = "Side Pack", description = "A pack that adds two slots to the inventory.", kind = Kind.None, maxCapacity = 1 },
        new Item { name = "Camp Key", description = "A key to the back of the medical camp.", kind = Kind.Key, maxCapacity = 1 },
        new Item { name = "Floppy Disk", description = "Use it at a computer terminal to save your game.", kind = Kind.Tool, maxCapacity = 1 },
        new Item { name = "APC Key", description = "The key to the side door of the APC.", kind = Kind.Key, maxCapacity = 1 },
        new Item { name = "Magnum Rounds", description = ".357 rounds for the magnum.", kind = Kind.Ammo, maxCapacity = 6 },
        new Item { name = "Magnum", description = "A .357 revolver. The number shows the rounds loaded.", kind = Kind.Weapon, maxCapacity = 6, tpcItemId = 6 },
    };

    /// <summary>
    /// This is the row for ids out of range: kind None, capacity 0, every flag false, tpcItemId -1.
    /// One shared instance serves all such ids.
    /// </summary>
    private static readonly Item none = new Item();

    private Item Row(int id)
    {
        // Example: id -1 (an empty slot) or id 21 falls outside 0..20 and gets none; id 20 gives
        // the Magnum.
        return id >= 0 && id < items.Length ? items[id] : none;
    }

    public string IdToName(int id) { return Row(id).name; }

    public string IdToDescription(int id) { return Row(id).description; }

    public int IdToMaxCapacity(int id) { return Row(id).maxCapacity; }

    public int IdToTPCInventoryID(int id) { return Row(id).tpcItemId; }

    /// <summary>
    /// The Handgun (15) and Flares (6) show a count; the Knife, every other capacity-1 item and
    /// empty rows (capacity 0) do not.
    /// </summary>
    public bool IdShouldDisplayCapacity(int id) { return Row(id).maxCapacity > 1; }

    public bool IsAmmo(int id) { return Row(id).kind == Kind.Ammo; }

    /// <summary>
    /// True for all five ammo rows and for the flagged Painkillers, Vial, Coagulant and Remedy. The
    /// First Aid Kit, the end of the chain, is false.
    /// </summary>
    public bool CanItemBeCombined(int id) { return IsAmmo(id) || Row(id).combines; }

    /// <summary>
    /// Everything but weapons and the two keys can be dropped; an empty row has kind None and so
    /// answers true.
    /// </summary>
    public bool CanItemBeDiscarded(int id) { return Row(id).kind != Kind.Weapon && Row(id).kind != Kind.Key; }

    /// <summary>
    /// The Camp Key, the APC Key and the Floppy Disk.
    /// </summary>
    public bool CanItemBeUsedInPuzzle(int id) { return Row(id).kind == Kind.Key || Row(id).kind == Kind.Tool; }

    public bool CanItemBeEquipped(int id) { return Row(id).kind == Kind.Weapon; }

    /// <summary>
    /// The Vial is an Ingredient, so it can only be combined, never consumed.
    /// </summary>
    public bool CanItemBeConsumed(int id) { return Row(id).kind == Kind.Medicine; }

    public bool CanItemHeal(int id) { return Row(id).heals; }

    /// <summary>
    /// The Coagulant cures without healing, the First Aid Kit does both, and the other medicines
    /// only heal.
    /// </summary>
    public bool CanItemCurePoison(int id) { return Row(id).cures; }

    /// <summary>
    /// True only for the five ammo types; every other row, empty ones included, is false.
    /// </summary>
    public bool CanAllocateDuplicateSlots(int id) { return IsAmmo(id); }

    /// <summary>
    /// Example: Handgun Ammo that reaches 0 is removed, while a Handgun at 0 stays; an empty row is
    /// not a Weapon and answers true.
    /// </summary>
    public bool ShouldRemoveItemAtZeroCapacity(int id) { return Row(id).kind != Kind.Weapon; }
}
