/*
 * Plays looping background music and one-shot hit, win, lose and cut effects, reached through a
 * static Instance that Awake sets. Every public method first reads the PlayerPrefs key
 * IsPlayAudio, which defaults to 1, and treats 0 as muted. When muted, the effect methods return
 * without sound and PlayBgMusic stops the music. Start starts the music once, so the mute setting
 * is read when the scene begins.
 */
using UnityEngine;

namespace Dorrotix
{
    public class SoundManager : MonoBehaviour
    {
        public static SoundManager Instance;

        [SerializeField]
        private AudioSource sfxSource;
        [SerializeField]
        private AudioSource bgSource;

        [Header("Clips")]
        [SerializeField]
        private AudioClip winSound;
        [SerializeField]
        private AudioClip loseSound;
        [SerializeField]
        private AudioClip cutSound;
        [SerializeField]
        private AudioClip hitSound;

        void Awake()
        {
            // Each SoundManager that runs Awake overwrites Instance, so the last one wins, and
            // calls made before any Awake find Instance null.
            Instance = this;
        }

        void Start()
        {
            PlayBgMusic();
        }

        public void Hit()
        {
            if (PlayerPrefs.GetInt("IsPlayAudio", 1) == 0) return;
            sfxSource.PlayOneShot(hitSound);
        }
        public void Win()
        {
            if (PlayerPrefs.GetInt("IsPlayAudio", 1) == 0) return;
            sfxSource.PlayOneShot(winSound);
        }
        public void Lose()
        {
            if (PlayerPrefs.GetInt("IsPlayAudio", 1) == 0) return;
            sfxSource.PlayOneShot(loseSound);
        }

        public void Cut()
        {
            if (PlayerPrefs.GetInt("IsPlayAudio", 1) == 0) return;
            sfxSource.PlayOneShot(cutSound);
        }

        /// <summary>
        /// Calling this again after the setting changes applies it: it stops the music when muted
        /// and otherwise calls Play.
        /// </summary>
        public void PlayBgMusic()
        {
            if (PlayerPrefs.GetInt("IsPlayAudio", 1) == 0)
            {
                bgSource.Stop();
                return;
            }
            bgSource.Play();
        }
    }
}
