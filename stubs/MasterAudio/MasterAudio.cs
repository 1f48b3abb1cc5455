// Stand-in for Dark Tonic's Master Audio (DarkTonic.MasterAudio.MasterAudio, DynamicSoundGroupCreator).
// Sound is a device here: the calls are accepted and nothing is played or logged. Only the volumes and
// the paused state are kept (IsPaused is readable by tests). Engine.Reset restores the defaults.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio
    {
        static MasterAudio instance;

        static MasterAudio() { Engine.Resetting += () => { instance = null; IsPaused = false; MasterVolumeLevel = 1f; PlaylistMasterVolume = 1f; }; }

        public static bool IsWarming => false;

        /// <summary>The mixer, made on first use.</summary>
        public static MasterAudio SafeInstance => instance ??= new MasterAudio();

        public static float MasterVolumeLevel { get; set; } = 1f;

        public static float PlaylistMasterVolume { get; set; } = 1f;

        /// <summary>True between PauseEverything and UnpauseEverything.</summary>
        public static bool IsPaused { get; private set; }

        public static void PlaySound(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f,
            string variationName = null, double? timeToSchedulePlay = null, bool isChaining = false, bool isSingleSubscribedPlay = false) { }

        public static void FadeSoundGroupToVolume(string sType, float newVolume, float fadeTime) { }

        public static void ChangePlaylistByName(string playlistName, bool start = true) { }

        public static void ChangePlaylistByName(string playlistControllerName, string playlistName, bool start = true) { }

        public static void PauseEverything() => IsPaused = true;

        public static void UnpauseEverything() => IsPaused = false;
    }

    public class DynamicSoundGroupCreator : MonoBehaviour
    {
        public bool removeGroupsOnSceneChange = true;
    }
}
