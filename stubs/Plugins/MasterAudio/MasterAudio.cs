// Stand-in for DarkTonic MasterAudio: plays no sound; keeps the bus volumes it is given.
using System.Collections.Generic;

namespace DarkTonic.MasterAudio
{
    public static class MasterAudio
    {
        static readonly Dictionary<string, float> busVolumes = new Dictionary<string, float>();

        /// <summary>
        /// Empty body, so no sound plays, unlike MasterAudio, which plays the named sound group.
        /// </summary>
        public static void PlaySound(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, bool isChaining = false, bool isSingleSubscribedPlay = false) { }

        public static void StopAllOfSound(string sType) { }

        public static void SetBusVolumeByName(string busName, float newVolume) { busVolumes[busName] = newVolume; }

        public static float GetBusVolume(string busName) { return busVolumes.TryGetValue(busName, out float v) ? v : 1f; }
    }
}
