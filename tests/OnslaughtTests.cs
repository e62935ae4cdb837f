/*
 * Tests Onslaught mode from the title screen onward: waves and the end of a run, retry after
 * death, the starting kit per difficulty, rising enemy speed, and which spawn points may be used.
 * StartOnslaught boots, clicks through the title and waits for the Onslaught scene, and every test
 * calls it before touching Manager. Spawned picks out spawned enemies by the "(Clone)" suffix
 * Unity gives instantiated copies, so characters placed in the scene, Gwen among them, are left
 * out.
 */
using System.Linq;
using Opsive.UltimateCharacterController.Character;
using Opsive.UltimateCharacterController.Traits;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OnslaughtTests : GameTest
{
    static OnslaughtGameManager Manager
    {
        get { return Find<OnslaughtGameManager>(); }
    }

    static CharacterHealth[] Spawned()
    {
        return UnityEngine.Object.FindObjectsOfType<CharacterHealth>().Where(h => h.name.EndsWith("(Clone)")).ToArray();
    }

    static void StartOnslaught()
    {
        Play.Boot();
        Play.Click("Press Start Button", 3f);
        Play.Click("Onslaught Button");
        Play.WaitForScene("Onslaught");
    }

    [Fact]
    public void J23_EnemiesComeInWavesFromHiddenPointsAndClearingThemEndsTheRun()
    {
        StartOnslaught();
        Assert.Equal("Prepare for the onslaught...", Obj("Inspect Text").GetComponent<Text>().text);
        Assert.Equal("<color=orange>Onslaught Mode</color>\nEnemies Killed: 0/100", Obj("Game Info Text").GetComponent<Text>().text);
        // The caps are lowered after the 0/100 text has been read, so this run ends after 3 kills
        // with at most 2 enemies alive at once.
        Manager.maxSpawns = 3;
        Manager.maxConcurrentLivingEnemies = 2;

        Host.Run(28f);
        CharacterHealth[] alive = Spawned();
        // After a run of 28 the live count equals the cap of 2, and each enemy sits at x = 30 or x
        // = -30.
        Assert.Equal(2, alive.Length);
        Assert.All(alive, e => Assert.Equal(30f, System.Math.Abs(e.transform.position.x)));
        alive[0].Damage(100f);
        Host.Run(3f);
        // One kill must update both the info text, now out of 3, and State.enemiesKilled.
        Assert.Contains("Enemies Killed: 1/3", Obj("Game Info Text").GetComponent<Text>().text);
        Assert.Equal(1, State.enemiesKilled);

        // Each poll kills whatever has spawned, so the remaining spawns are cleared as they appear
        // until the end scene loads or 60 passes.
        Assert.True(Host.RunUntil(() =>
        {
            foreach (CharacterHealth e in Spawned()) e.Damage(100f);
            return Play.Scene == "OnslaughtEnd";
        }, 60f));
        Host.Run(1f);
        Assert.Contains("Kills: 3", Obj("Story Text").GetComponent<Text>().text);
    }

    [Fact]
    public void J20_DeathInOnslaughtSelectsRetryWhichRestartsOnslaught()
    {
        StartOnslaught();
        Play.Gwen.GetComponent<CharacterHealth>().Damage(100f);
        Host.Run(1f);
        // Dying in Onslaught puts focus on retry, which must reload Onslaught at full health.
        Assert.Equal(Obj("Retry Button"), UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);
        Play.Click("Retry Button");
        Play.WaitForScene("Onslaught");
        Assert.Equal(100f, Play.Gwen.GetComponent<CharacterHealth>().HealthValue);
    }

    /// <summary>
    /// Each row gives the difficulty, the inventory size, the carried and stored amounts of item
    /// type 1, and the carried knives of type 9. Type 0 starts at 15 in every row.
    /// </summary>
    [Theory]
    [InlineData(1, 4, 30, 0, 1)]
    [InlineData(3, 4, 0, 0, 1)]
    [InlineData(4, 14, 90, 60, 0)]
    public void J23_TheKitDependsOnTheDifficulty(int difficulty, int size, int ammo, int storedAmmo, int knives)
    {
        PlayerPrefs.SetInt("DifficultyLevel", difficulty);
        StartOnslaught();
        var inv = Play.Inventory;
        Assert.Equal(size, inv.inventorySize);
        Assert.Equal(15, inv.GetAmountInInventory(0));
        Assert.Equal(ammo, inv.GetAmountInInventory(1));
        Assert.Equal(storedAmmo, inv.GetAmountInStorage(1));
        Assert.Equal(knives, inv.GetAmountInInventory(9));
    }

    [Fact]
    public void J23_IntensityRisesWithProgress()
    {
        StartOnslaught();
        // A freshly constructed locomotion supplies the default acceleration to compare against.
        float baseAcceleration = new UltimateCharacterLocomotion().MotorAcceleration.x;
        float[] factors = { 1f, 1.3f, 1.6f };
        for (int i = 0; i < 3; i++)
        {
            // Each pass spawns one enemy and expects the newest enemy's acceleration to be the
            // base times 1, then 1.3, then 1.6, to 4 places. With a base of 10, that is 10, 13 and
            // 16. maxSpawns drops from 100 to 2 after the first pass.
            Manager.maxSpawns = i == 0 ? 100 : 2;
            Manager.SpawnEnemy();
            Host.Step();
            CharacterHealth newest = Spawned().Last();
            Assert.Equal(baseAcceleration * factors[i], newest.GetComponent<UltimateCharacterLocomotion>().MotorAcceleration.x, 4);
        }
    }

    [Fact]
    public void J23_APointOnScreenOrNearACharacterIsNotUsed()
    {
        StartOnslaught();
        GameObject[] points = GameObject.FindGameObjectsWithTag("Enemy Spawn");
        // With every point at (0, 1, 20) no enemy may spawn.
        foreach (GameObject p in points) p.transform.position = new Vector3(0f, 1f, 20f);
        Manager.SpawnEnemy();
        Host.Step();
        Assert.Empty(Spawned());

        // One point is moved to (30, 20, -20), but Gwen stands 5 away at (25, 20, -20), and that
        // alone must still block it.
        points[0].transform.position = new Vector3(30f, 20f, -20f);
        Play.Gwen.transform.position = new Vector3(25f, 20f, -20f);
        Manager.SpawnEnemy();
        Host.Step();
        Assert.Empty(Spawned());

        Play.Gwen.transform.position = Vector3.zero;
        Manager.SpawnEnemy();
        Host.Step();
        // With Gwen back at the origin, that point is the only one usable and the single enemy
        // spawns on it.
        Assert.Equal(new Vector3(30f, 20f, -20f), Spawned().Single().transform.position);

        // In front of the camera but off to its side only.
        foreach (GameObject p in points) p.transform.position = new Vector3(60f, 1f, 20f);
        Manager.SpawnEnemy();
        Host.Step();
        // Last is read because the enemy from the previous spawn still exists.
        Assert.Equal(new Vector3(60f, 1f, 20f), Spawned().Last().transform.position);
    }
}
