/*
 * Turns game data into byte arrays and back for saving. XboxOnePlayerPrefs is a static key-value
 * store. It routes nine named integer settings to fields of one shared XBStorageRW instance and
 * keeps any other key in in-memory dictionaries. Save packs those nine integers into a fixed
 * 36-byte block and Load unpacks one. SaveOTNCGame and LoadOTNCGame run a whole GameStateManager
 * through BinaryFormatter, whose reads pass through SaveGameBinder. A long-term value set before
 * Load is overwritten by Load, and ClearLongTerm resets all nine to their field defaults.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using Rewired;


namespace Assets
{
    /// <summary>
    /// Lets the BinaryFormatter build only the types a saved GameStateManager is made of, so
    /// altered save bytes cannot make it create any other object.
    /// </summary>
    public class SaveGameBinder : SerializationBinder
    {
        /// <summary>
        /// The exact types the formatter may bind while reading. Each generic list has its element
        /// type fixed here, so a List&lt;double&gt; in the stream is refused even though
        /// List&lt;float&gt; is allowed. Any new serializable class or list type added to
        /// GameStateManager or InventorySlotState must be listed here or loading throws.
        /// </summary>
        private static readonly Type[] allowedTypes =
        {
            typeof(OutbreakGameStateManager.GameStateManager), typeof(OutbreakGameStateManager.InventorySlotState),
            typeof(System.Collections.Generic.List<OutbreakGameStateManager.InventorySlotState>), typeof(OutbreakGameStateManager.InventorySlotState[]),
            typeof(System.Collections.Generic.List<string>), typeof(System.Collections.Generic.List<int>),
            typeof(System.Collections.Generic.List<float>), typeof(System.Collections.Generic.List<bool>), typeof(Vector3)
        };

        /// <summary>
        /// Called by BinaryFormatter for a type named in the stream. The returned Type is what it
        /// instantiates, and throwing aborts the whole Deserialize call.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Type.GetType returns null when the assembly-qualified name cannot be resolved. Null
            // is never in allowedTypes, so an unknown name ends in the same SerializationException
            // instead of a null going back to the formatter.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (Array.IndexOf(allowedTypes, type) < 0)
            {
                throw new SerializationException("Not part of a saved game: " + typeName);
            }
            return type;
        }
    }

    /// <summary>
    /// Holds the nine persisted settings as plain int fields and converts them to and from a flat
    /// binary block. It also wraps the BinaryFormatter helpers used for full game-state saves.
    /// XboxOnePlayerPrefs keeps the single shared instance.
    /// </summary>
    public class XBStorageRW
    {
        public XBLiveServices xbl;

        /// <summary>
        /// These defaults are what Serialize writes when nothing was set or loaded:
        /// difficultyLevel, ambience and audioLevel start at 1, the other six at 0.
        /// </summary>
        public int	knifeUpgrade		=	0;
        public int	flashlightSkin		=	0;
        public int	laserSkin			=	0;
        public int	ambience			=	1;
        public int	playerSkin			=	0;
        public int	audioLevel			=	1;
        public int	knifeUnlocked		=	0;
        public int  gameComplete        =   0;
        public int  difficultyLevel     =   1;

        /// <summary>
        /// Serializes the whole object graph reachable from obj, and each type in it must be marked
        /// serializable or Serialize throws. ToArray returns a copy, so disposing the stream
        /// afterwards does not affect the result.
        /// </summary>
        public static byte[] ObjectToByteArray(System.Object obj)
        {
            BinaryFormatter bf = new BinaryFormatter();
            using (var ms = new MemoryStream())
            {
                bf.Serialize(ms, obj);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Inverse of ObjectToByteArray, with SaveGameBinder attached so only its listed types can
        /// be created. A null array throws at arrBytes.Length, and truncated bytes make Deserialize
        /// throw.
        /// </summary>
        public static System.Object ByteArrayToObject(byte[] arrBytes)
        {
            using (var memStream = new MemoryStream())
            {
                var binForm = new BinaryFormatter();
                binForm.Binder = new SaveGameBinder();
                memStream.Write(arrBytes, 0, arrBytes.Length);
                // Writing leaves the position at the end of the stream, so without this rewind the
                // formatter would find nothing to read.
                memStream.Seek(0, SeekOrigin.Begin);
                return binForm.Deserialize(memStream);
            }
        }

        public byte[] SerializeOTNCSaveGame( OutbreakGameStateManager.GameStateManager gst )
        {
            return ObjectToByteArray(gst);
        }

        public OutbreakGameStateManager.GameStateManager DeSerializeOTNCSaveGame(byte[] data, OutbreakGameStateManager gst)
        {
            // The cast throws InvalidCastException if the stream's root object is another allowed
            // type, such as a List<int>.
            return (OutbreakGameStateManager.GameStateManager)ByteArrayToObject(data);
        }
            
        /// <summary>
        /// Writes nine 4-byte little-endian ints, 36 bytes in all, in this order: difficulty, knife
        /// upgrade, flashlight skin, laser skin, ambience, player skin, audio level, knife
        /// unlocked, game complete. For example, audioLevel 3 becomes bytes 24 to 27 as 03 00 00
        /// 00. Desserialize reads the fields back in exactly this order, so any change here must be
        /// mirrored there.
        /// </summary>
        public byte[] Serialize()
	    {

            // Looks up the scene object named XboxLiveServices only while xbl is null.
            // GameObject.Find sees only active objects, so if none is found the lookup repeats on
            // the next call.
            if (xbl == null)
            {
                // Find persistant gameobject (XBLiveServices) and send it to the onboarding process
                GameObject xboxLiveServices = GameObject.Find("XboxLiveServices");
                if (xboxLiveServices != null)
                {
                    xbl = xboxLiveServices.GetComponent<XBLiveServices>();
                    if (Debug.isDebugBuild)
                    {
                        Debug.Log("XboxOnePlayerPrefs.cs :: Serialize() - Found the XboxLiveServices Script");
                    }
                }
            }

	        using (var stream = new MemoryStream())
	        {
	            using (var writer = new BinaryWriter(stream))
	            {
		            writer.Write(difficultyLevel);
		            writer.Write(knifeUpgrade);
		            writer.Write(flashlightSkin);
		            writer.Write(laserSkin);
		            writer.Write(ambience);
		            writer.Write(playerSkin);
		            writer.Write(audioLevel);
		            writer.Write(knifeUnlocked);
                    writer.Write(gameComplete);
	            }
	            // Runs after the writer's using block, so every write has reached the stream
	            // before it is copied out. ToArray still works on a MemoryStream that the writer
	            // has closed.
	            return stream.ToArray();
	        }
	    }

	    /// <summary>
	    /// Reads the 36-byte block made by Serialize back into the fields, each ReadInt32 consuming
	    /// the next 4 bytes. Fewer than 36 bytes throws EndOfStreamException partway through,
	    /// leaving the earlier fields already overwritten. Bytes past the 36th are ignored, and a
	    /// null array throws when the MemoryStream is created.
	    /// </summary>
	    public void Desserialize(byte[] data)
	    {
            // Find persistant gameobject (XBLiveServices) and send it to the onboarding process
            if (xbl == null)
            {
                GameObject xboxLiveServices = GameObject.Find("XboxLiveServices");
                if (xboxLiveServices != null)
                {
                    xbl = xboxLiveServices.GetComponent<XBLiveServices>();
                    if (Debug.isDebugBuild)
                    {
                        Debug.Log("XboxOnePlayerPrefs.cs :: Serialize() - Found the XboxLiveServices Script");
                    }
                }
            }

            if ( Debug.isDebugBuild )
                Debug.Log("Inside Deserialize()");
            using (var stream = new MemoryStream(data))
		    {
                if (Debug.isDebugBuild)
                    Debug.Log("Inside memory stream");
                using (var reader = new BinaryReader(stream))
		        {
                    // This follows the write order in Serialize: difficultyLevel comes first in
                    // the stream even though knifeUpgrade is declared first.
                    difficultyLevel             = reader.ReadInt32();
                    knifeUpgrade				= reader.ReadInt32();
			        flashlightSkin				= reader.ReadInt32();
			        laserSkin					= reader.ReadInt32();
			        ambience					= reader.ReadInt32();
			        playerSkin					= reader.ReadInt32();
			        audioLevel					= reader.ReadInt32();
			        knifeUnlocked				= reader.ReadInt32();
                    gameComplete                = reader.ReadInt32();
                }
            }
	    }
            
    }

	/// <summary>
	/// Short-term values sit in three dictionaries keyed by name. One key may hold a string, an int
	/// and a float at once, since each type has its own dictionary. The nine names accepted by
	/// IsLongTermStorage are ints kept in xbs instead, and only those reach Save.
	/// </summary>
	public  static class XboxOnePlayerPrefs
	{
        /// <summary>
        /// Shared by every method here. ClearLongTerm replaces it, while Load overwrites its fields
        /// in place.
        /// </summary>
        private static XBStorageRW xbs = new XBStorageRW();

        private static XBLiveServices xbl = null; 
		private static System.Collections.Generic.Dictionary<string, string> m_StringsDict = new System.Collections.Generic.Dictionary<string, string>();
		private static System.Collections.Generic.Dictionary<string, int>    m_IntsDict     = new System.Collections.Generic.Dictionary<string, int>();
		private static System.Collections.Generic.Dictionary<string, float>  m_FloatsDict   = new System.Collections.Generic.Dictionary<string, float>();


		//----------------------------------------------------------------------------
        public static void Init()
        {
            // Resets both tiers: empty dictionaries and a fresh XBStorageRW holding its default
            // values.
            ClearShortTerm();
            ClearLongTerm();
		}

		/// <summary>
		/// Drops every short-term string, int and float. Long-term values in xbs are untouched.
		/// </summary>
		public static void ClearShortTerm()
		{
			m_StringsDict = new System.Collections.Generic.Dictionary<string, string>();
			m_IntsDict    = new System.Collections.Generic.Dictionary<string, int>();
			m_FloatsDict  = new System.Collections.Generic.Dictionary<string, float>();
		}

		public static void DeleteAll()
		{
		}

		/// <summary>
		/// Replaces xbs with a new instance, so the nine long-term values return to their field
		/// defaults until the next Load.
		/// </summary>
		public static void ClearLongTerm()
		{
			//----------------------------------
			// These values don't exist yet.  We load them up during the 'Load' call.  However
			// we need a valid default to prevent error messages from the lower level code.

		    xbs = new XBStorageRW();

            if (xbl == null)
            {
                // Find persistant gameobject (XBLiveServices) and send it to the onboarding process
                GameObject xboxLiveServices = GameObject.Find("XboxLiveServices");
                if (xboxLiveServices != null)
                {
                    xbl = xboxLiveServices.GetComponent<XBLiveServices>();
                    if (Debug.isDebugBuild)
                    {
                        Debug.Log("XboxOnePlayerPrefs.cs :: Serialize() - Found the XboxLiveServices Script");
                    }                
                }
            }
		}

		/// <summary>
		/// Returns the 36-byte block of the nine long-term ints. Dictionary values are not
		/// included.
		/// </summary>
		public static byte[] Save()
		{
			return xbs.Serialize();
		}

        public static byte[] SaveOTNCGame(OutbreakGameStateManager.GameStateManager gst)
        {
            return xbs.SerializeOTNCSaveGame(gst);
        }

        /// <summary>
        /// Forwards to xbs, which limits the types that can be created through SaveGameBinder.
        /// </summary>
        public static OutbreakGameStateManager.GameStateManager LoadOTNCGame(byte[] data, OutbreakGameStateManager gst)
        {
            return xbs.DeSerializeOTNCSaveGame(data, gst);
        }

		/// <summary>
		/// Overwrites all nine long-term fields from data. An exception from a short block
		/// propagates to the caller after the first debug log.
		/// </summary>
		public static void Load(byte[] data)
		{
            if (Debug.isDebugBuild)
                Debug.Log("About to deserialize() the saved game!");
			xbs.Desserialize(data);
		    if (Debug.isDebugBuild)
		        Debug.Log("Saved game Deserialized() and option set.");

		}

		/// <summary>
		/// Removes the key from the three dictionaries only, so a long-term name keeps its value in
		/// xbs.
		/// </summary>
		public static void DeleteKey(string key)
		{
		    if (m_StringsDict.ContainsKey(key)) m_StringsDict.Remove(key);
			if (m_IntsDict   .ContainsKey(key)) m_IntsDict   .Remove(key);
		    if (m_FloatsDict .ContainsKey(key)) m_FloatsDict .Remove(key);
		}

		/// <summary>
		/// Keys are matched case-sensitively, and setting an existing key replaces its value.
		/// </summary>
		public static void SetString(string a_Key, string a_Value)
		{
			m_StringsDict[a_Key] = a_Value;
		}

		public static string GetString(string a_Key)
		{
			return GetString(a_Key, "");
		}

		/// <summary>
		/// Returns a_DefaultValue when the key is absent. A null key throws ArgumentNullException
		/// from the dictionary lookup.
		/// </summary>
		public static string GetString(string a_Key, string a_DefaultValue="")
		{
		    if (m_StringsDict.ContainsKey(a_Key)) return m_StringsDict[a_Key];
			return a_DefaultValue;
		}

		/// <summary>
		/// SetIntStorage returns -1 for names that are not long-term, which sends the value to
		/// m_IntsDict. Otherwise it returns the stored value, so SetInt("AudioLevel", 3) stores 3
		/// in xbs only. SetInt("AudioLevel", -1) stores -1 in xbs and also in m_IntsDict, where
		/// GetInt never reads it for that name.
		/// </summary>
		public static void SetInt(string a_Key, int a_Value)
		{
            if (SetIntStorage(a_Key, a_Value) == -1)
            {
                if (Debug.isDebugBuild)
                    Debug.Log("Setting short term storage for: " + a_Key + " to: " + a_Value);
                m_IntsDict[a_Key] = a_Value;
            }
		}

		/// <summary>
		/// Long-term names bypass the dictionary and the default. Any other key falls back to 0
		/// when absent.
		/// </summary>
		public static int GetInt(string a_Key)
		{
            if (IsLongTermStorage(a_Key))
            {
                return GetIntStorage(a_Key);
            }

            return GetInt(a_Key, 0);
        }

		/// <summary>
		/// For long-term names a_DefaultValue is ignored and the xbs field is returned.
		/// </summary>
		public static int GetInt(string a_Key, int a_DefaultValue=0)
		{
            if (!IsLongTermStorage(a_Key))
            {
                if (m_IntsDict.ContainsKey(a_Key)) return m_IntsDict[a_Key];
                return a_DefaultValue;
            }
            else
            {
                return GetIntStorage(a_Key);
            }
		}

		public static void SetFloat(string a_Key, float a_Value)
		{
           // SetFloatStorage always returns -1.0f, so every float lands in m_FloatsDict, long-term
           // names included.
           if (SetFloatStorage(a_Key, a_Value) == -1)
                m_FloatsDict[a_Key] = a_Value;
		}

		/// <summary>
		/// For the nine long-term names this returns GetFloatStorage, which is always -1.0f, even
		/// after SetFloat stored a value under that name.
		/// </summary>
		public static float GetFloat(string a_Key)
		{
            if (IsLongTermStorage(a_Key))
            {
                return GetFloatStorage(a_Key);
            }

            return GetFloat(a_Key, 0.0f);
        }

		public static float GetFloat(string a_Key, float a_DefaultValue=0.0f)
		{
            if (!IsLongTermStorage(a_Key))
            {
                if (m_FloatsDict.ContainsKey(a_Key)) return m_FloatsDict[a_Key];
                return a_DefaultValue;
            }
            else
            {
                return GetFloatStorage(a_Key);
            }
		}

        /// <summary>
        /// Lists the nine names that belong to xbs. Matching is exact and case-sensitive, so
        /// "audioLevel" is a short-term key. This switch and the switches in SetIntStorage and
        /// GetIntStorage must name the same keys.
        /// </summary>
        public static bool IsLongTermStorage(string name)
        {
            switch (name)
            {
                case ("DifficultyLevel"):
                    return true;
                case ("KnifeUpgrade"):
                    return true;
                case ("FlashlightSkin"):
                    return true;
                case ("LaserSkin"):
                    return true;
                case ("Ambience"):
                    return true;
                case ("PlayerSkin"):
                    return true;
                case ("AudioLevel"):
                    return true;
                case ("KnifeUnlocked"):
                    return true;
                case ("GameComplete"):
                    return true;
            }


            return false;
        }

        /// <summary>
        /// Returns the value just assigned to the matching xbs field, since a C# assignment yields
        /// the assigned value, or -1 when name is not long-term.
        /// </summary>
        public static int SetIntStorage(string name, int value)
        {
            if (IsLongTermStorage(name))
            {
                switch (name)
                {

                    case ("DifficultyLevel"):
                    if (Debug.isDebugBuild)
                        Debug.Log("Setting long term storage for: " + name + " to: " + value);
                        return xbs.difficultyLevel = value;
                    case ("KnifeUpgrade"):
                        if (Debug.isDebugBuild)
                            Debug.Log("Setting long term storage for: " + name + " to: " + value);
                        return xbs.knifeUpgrade = value;
                    case ("FlashlightSkin"):
                        if (Debug.isDebugBuild)
                            Debug.Log("Setting long term storage for: " + name + " to: " + value);
                        return xbs.flashlightSkin = value;
                    case ("LaserSkin"):
                        if (Debug.isDebugBuild)
                            Debug.Log("Setting long term storage for: " + name + " to: " + value);
                        return xbs.laserSkin = value;
                    case ("Ambience"):
                        if (Debug.isDebugBuild)
                            Debug.Log("Setting long term storage for: " + name + " to: " + value);
                        return xbs.ambience = value;
                    case ("PlayerSkin"):
                        if (Debug.isDebugBuild)
                            Debug.Log("Setting long term storage for: " + name + " to: " + value);
                        return xbs.playerSkin = value;
                    case ("AudioLevel"):
                        if (Debug.isDebugBuild)
                            Debug.Log("Setting long term storage for: " + name + " to: " + value);
                        return xbs.audioLevel = value;
                    case ("KnifeUnlocked"):
                        if (Debug.isDebugBuild)
                            Debug.Log("Setting long term storage for: " + name + " to: " + value);
                        return xbs.knifeUnlocked = value;
                    case ("GameComplete"):
                        if (Debug.isDebugBuild)
                            Debug.Log("Setting long term storage for: " + name + " to: " + value);
                        return xbs.gameComplete = value;
                    }
            }
            else
            {
                return -1;
            }

            return -1;
        }

        public static float SetFloatStorage(string name, float value)
        {

            return -1.0f;
        }

        /// <summary>
        /// Returns -1 for names outside the nine. GetInt calls this only after IsLongTermStorage
        /// has matched, so that branch is not reached from there.
        /// </summary>
        public static int GetIntStorage(string name)
        {
            switch (name)
            {

                case ("DifficultyLevel"):
                    return xbs.difficultyLevel;
                case ("KnifeUpgrade"):
                    return xbs.knifeUpgrade;
                case ("FlashlightSkin"):
                    return xbs.flashlightSkin;
                case ("LaserSkin"):
                    return xbs.laserSkin;
                case ("Ambience"):
                    return xbs.ambience;
                case ("PlayerSkin"):
                    return xbs.playerSkin;
                case ("AudioLevel"):
                    return xbs.audioLevel;
                case ("KnifeUnlocked"):
                    return xbs.knifeUnlocked;
                case ("GameComplete"):
                    return xbs.gameComplete;
            }

            return -1;
        }

        public static float GetFloatStorage(string name)
        {
            return -1.0f;
        }
	}
}
