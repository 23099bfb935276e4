/*
 * Toggles XR rendering and enables the player's XRInput only while XR is off.
 */
using UnityEngine.XR;

namespace Runner.MySystem
{
    public class XRManager
    {
        public static void SetXRMode(bool enabled)
        {
            XRSettings.enabled = enabled;
            Global.mainPlayer.xrInput.enabled = !enabled;
        }
    }
}
