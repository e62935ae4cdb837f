// Stand-in for Steamworks.NET and its SteamManager: add-on ownership, which answers not owned
// (unpaid) unless a test's own call says otherwise, and user stats kept in memory.
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public struct AppId_t
    {
        public uint m_AppId;

        public AppId_t(uint value)
        {
            m_AppId = value;
        }

        public static explicit operator AppId_t(uint value)
        {
            return new AppId_t(value);
        }
    }

    public static class SteamApps
    {
        private static readonly HashSet<uint> owned = new HashSet<uint>();

        public static bool BIsDlcInstalled(AppId_t appID)
        {
            return owned.Contains(appID.m_AppId);
        }

        /// <summary>For tests only: no start, setting or scene calls this.</summary>
        public static void SetOwnedForTest(AppId_t appID, bool isOwned)
        {
            if (isOwned) owned.Add(appID.m_AppId);
            else owned.Remove(appID.m_AppId);
        }
    }

    public static class SteamUserStats
    {
        private static readonly Dictionary<string, int> stats = new Dictionary<string, int>();

        public static bool GetStat(string pchName, out int pData)
        {
            return stats.TryGetValue(pchName, out pData);
        }

        public static bool SetStat(string pchName, int nData)
        {
            stats[pchName] = nData;
            return true;
        }

        // There is no Steam server here to upload to; the values stay in memory.
        public static bool StoreStats()
        {
            return true;
        }
    }
}

/// <summary>Steam is initialized while a SteamManager is in the scene; it lives across scene loads.</summary>
public class SteamManager : MonoBehaviour
{
    public static bool Initialized
    {
        get { return FindObjectOfType<SteamManager>() != null; }
    }

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
