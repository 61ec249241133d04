// Stand-in for MoreMountains NiceVibrations: no vibration.
namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { HeavyImpact }

    public static class MMVibrationManager
    {
        /// <summary>
        /// Empty body, so nothing vibrates, whatever the arguments.
        /// </summary>
        public static void Haptic(HapticTypes type, bool defaultToRegularVibrate = false, bool alsoRumble = false, UnityEngine.MonoBehaviour coroutineSupport = null, int controllerID = -1) { }
    }
}
