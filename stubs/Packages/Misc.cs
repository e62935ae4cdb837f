// Stand-ins for the small asset-store pieces: BleedBehavior (the blood-overlay image effect),
// settingsMenu (the graphics-settings menu), DorneVan's ReadOnly inspector attribute, and the Xbox
// Live statistics namespace that XBLiveServices names.
using UnityEngine;

public class BleedBehavior : MonoBehaviour
{
    public float BloodAmount;
}

public class settingsMenu : MonoBehaviour
{
    public FullScreenMode fullScreenMode = FullScreenMode.FullScreenWindow;

    public void SavePlayerprefs()
    {
        PlayerPrefs.Save();
    }

    // The quality options are drawn by the menu's own canvas; there is nothing to set up here.
    public void OpenQualitySettingMenu()
    {
    }
}

namespace DorneVan
{
    public class ReadOnlyAttribute : PropertyAttribute
    {
    }
}

namespace Microsoft.Xbox.Services.Statistics.Manager { }
