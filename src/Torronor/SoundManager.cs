/*
 * Gates sound effects and music on two saved switches, soundOn and musicOn, which read as on until
 * set to 0, and hands playback to AudioDevice. It remembers the one music track it started, so
 * starting another track or turning music off first stops that one. A track asked for while music
 * is off is neither played nor remembered, and MusicOn does not restart anything.
 */
using UnityEngine;

namespace Torronor
{
    /// <summary>
    /// Plays sounds and one music track at a time through AudioDevice. The sound and music
    /// switches are saved and start on.
    /// </summary>
    public class SoundManager : Singleton<SoundManager>
    {
        private string currentMusic;

        public bool IsSoundOn
        {
            get { return PlayerPrefs.GetInt("soundOn", 1) == 1; }
        }

        public bool IsMusicOn
        {
            get { return PlayerPrefs.GetInt("musicOn", 1) == 1; }
        }

        public void SoundOn()
        {
            PlayerPrefs.SetInt("soundOn", 1);
        }

        public void SoundOff()
        {
            PlayerPrefs.SetInt("soundOn", 0);
        }

        public void MusicOn()
        {
            PlayerPrefs.SetInt("musicOn", 1);
        }

        public void MusicOff()
        {
            PlayerPrefs.SetInt("musicOn", 0);
            StopAllMusic();
        }

        public void PlaySound(string name)
        {
            if (IsSoundOn)
                AudioDevice.PlaySound(name);
        }

        public void PlayMusic(string name)
        {
            PlayMusic(name, true);
        }

        public void PlayMusic(string name, bool loop)
        {
            // Stopping first leaves at most one track recorded, even when music is off and nothing
            // new starts.
            StopAllMusic();
            if (IsMusicOn)
            {
                currentMusic = name;
                AudioDevice.PlayMusic(name, loop);
            }
        }

        public void StopAllMusic()
        {
            if (currentMusic != null)
            {
                AudioDevice.StopMusic(currentMusic);
                currentMusic = null;
            }
        }
    }
}
