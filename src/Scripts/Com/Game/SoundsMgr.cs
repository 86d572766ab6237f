/*
 * A scene component that sets itself as the static instance in Awake and adds two AudioSources: a
 * looping one for music and one for effects. Effects load by name through ResMgr and play on the
 * single effect source, so a new effect takes over the clip of one still playing. SetMusic and
 * SetSound store the switches that later plays obey.
 */
using System.Collections;
using Scripts.Com.Game.Utils;
using UnityEngine;
using UnityLoader.Com.Loader;

namespace Scripts.Com.Game
{
    /// <summary>
    /// 声音管理：背景音乐与音效，开关由设置界面决定
    /// </summary>
    public class SoundsMgr : MonoBehaviour
    {
        public static SoundsMgr instance;

        private const string ClickSound = "Click";
        private AudioSource musicSource;
        private AudioSource soundSource;
        private bool soundOn = true;
        private bool musicOn = true;

        void Awake()
        {
            instance = this;
            musicSource = gameObject.AddComponent<AudioSource>();
            musicSource.loop = true;
            soundSource = gameObject.AddComponent<AudioSource>();
        }

        /// <summary>
        /// 按钮点击音效
        /// </summary>
        public void ClickPlay()
        {
            EventPlay(ClickSound, 1);
        }

        /// <summary>
        /// 播放音效name共times次
        /// </summary>
        public void EventPlay(string name, int times)
        {
            // When sound is off, nothing loads or plays; a clip that fails to load is skipped
            // without error.
            if (!soundOn) return;
            AudioClip clip = ResMgr.instance.LocalLoad(UrlUtils.SoundUrl("Effect", name)) as AudioClip;
            if (clip == null) return;
            StartCoroutine(PlayTimes(clip, times));
        }

        private IEnumerator PlayTimes(AudioClip clip, int times)
        {
            for (int i = 0; i < times; i++)
            {
                soundSource.clip = clip;
                soundSource.Play();
                // Waiting the clip's length lets each repeat finish before the next starts; a
                // times value of 0 or less plays nothing.
                yield return new WaitForSeconds(clip.length);
            }
        }

        /// <summary>
        /// 播放背景音乐，空名字则停止
        /// </summary>
        public void MusicPlay(string name)
        {
            musicSource.clip = ResMgr.instance.LocalLoad(UrlUtils.SoundUrl("Music", name)) as AudioClip;
            // Reapplies the current switch, so the new track starts only when music is on.
            SetMusic(musicOn);
        }

        /// <summary>
        /// 音乐开关：关闭时停止背景音乐，打开时重新播放
        /// </summary>
        public void SetMusic(bool on)
        {
            musicOn = on;
            if (musicSource.clip == null || !musicOn) musicSource.Stop();
            else musicSource.Play();
        }

        public void SetSound(bool on)
        {
            soundOn = on;
            // Muting also silences a sound already playing, which the check in EventPlay alone
            // would not do.
            soundSource.mute = !on;
        }
    }
}
