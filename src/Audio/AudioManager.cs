/*
 * Plays clips from Resources under "Sound/" through AudioSources kept by this object. Persistent
 * sources are keyed by type, so a new request for a type reuses its source. One-shot sources are
 * pooled and reused once idle and not waiting on a delay. Apply sets volume and mute from the
 * music or sound settings, and any settings change reapplies them through Refresh. Persistent
 * entries are destroyed in groups: all of them, only map-relative ones, or only music.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Audio
{
    /// <summary>
    /// 声音管理：常驻声音按类别各占一个音源（同类的新声音替换旧的），音乐与音效分开控制开关和音量
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        // 地图音乐所用的类别
        private const string MapMusicType = "mapmusic";

        private class PersistAudio
        {
            public AudioSource source;
            public bool isSound;
            /// <summary>
            /// Only LoadMapMusics sets this true; ClearMapRelPersistAudio removes entries marked
            /// with it.
            /// </summary>
            public bool mapRelative;
        }

        private Dictionary<string, PersistAudio> _persistAudios = new Dictionary<string, PersistAudio>();

        /// <summary>
        /// Entries are never removed from this list; null entries are skipped.
        /// </summary>
        private List<AudioSource> _cachedSounds = new List<AudioSource>();

        /// <summary>
        /// A source waiting on a delay is not yet playing, so this set keeps the pool from handing
        /// it out again.
        /// </summary>
        private HashSet<AudioSource> _pendingSounds = new HashSet<AudioSource>();

        private bool _blMusicStop;

        private bool _blSoundStop;

        /// <summary>
        /// Stored on a 0-100 scale; Apply divides by 100, so 75 becomes 0.75.
        /// </summary>
        private int _musicVolume = 100;

        private int _soundVolume = 100;

        public bool BlMusicStop
        {
            get { return _blMusicStop; }
            set
            {
                _blMusicStop = value;
                Refresh();
            }
        }

        public bool BlSoundStop
        {
            get { return _blSoundStop; }
            set
            {
                _blSoundStop = value;
                Refresh();
            }
        }

        /// <summary>
        /// 音乐音量 0-100
        /// </summary>
        public int MusicVolume
        {
            get { return _musicVolume; }
            set
            {
                // 150 is stored as 100, and -5 as 0.
                _musicVolume = Mathf.Clamp(value, 0, 100);
                Refresh();
            }
        }

        /// <summary>
        /// 音效音量 0-100
        /// </summary>
        public int SoundVolume
        {
            get { return _soundVolume; }
            set
            {
                _soundVolume = Mathf.Clamp(value, 0, 100);
                Refresh();
            }
        }

        private void Apply(AudioSource source, bool isSound)
        {
            source.volume = (isSound ? _soundVolume : _musicVolume) / 100f;
            source.mute = isSound ? _blSoundStop : _blMusicStop;
        }

        private void Refresh()
        {
            foreach (PersistAudio audio in _persistAudios.Values)
            {
                if (audio.source != null)
                {
                    Apply(audio.source, audio.isSound);
                }
            }
            for (int i = 0; i < _cachedSounds.Count; i++)
            {
                if (_cachedSounds[i] != null)
                {
                    Apply(_cachedSounds[i], true);
                }
            }
        }

        private static AudioClip LoadClip(string clipName)
        {
            AudioClip clip = Resources.Load<AudioClip>("Sound/" + clipName);
            if (clip != null)
            {
                // Renamed to the requested name, because PlayPersist compares clip names to decide
                // whether to reload.
                clip.name = clipName;
            }
            return clip;
        }

        /// <summary>
        /// 在类别 type 的常驻音源上播放 clipName；loop 循环播放，isSound 为音效（否则为音乐）
        /// </summary>
        public void PlayPeristSoundWithName(string type, string clipName, bool loop = false, bool isSound = true)
        {
            PlayPersist(type, clipName, loop, isSound, false);
        }

        private void PlayPersist(string type, string clipName, bool loop, bool isSound, bool mapRelative)
        {
            if (string.IsNullOrEmpty(type) || string.IsNullOrEmpty(clipName))
            {
                return;
            }
            PersistAudio audio;
            // A new source is also built when the old one has been destroyed.
            if (!_persistAudios.TryGetValue(type, out audio) || audio.source == null)
            {
                GameObject go = new GameObject(type);
                go.transform.parent = transform;
                audio = new PersistAudio();
                audio.source = go.AddComponent<AudioSource>();
                _persistAudios[type] = audio;
            }
            // Overwritten by the latest request, so reusing a type also resets its map-relative
            // flag.
            audio.isSound = isSound;
            audio.mapRelative = mapRelative;
            // A matching clip that is still playing is kept. Play below still restarts it from the
            // start.
            if (audio.source.clip == null || audio.source.clip.name != clipName || !audio.source.isPlaying)
            {
                audio.source.clip = LoadClip(clipName);
            }
            audio.source.loop = loop;
            Apply(audio.source, isSound);
            audio.source.Play();
        }

        /// <summary>
        /// 在 pos（或 parent 下）播放一次音效，音源留作缓存
        /// </summary>
        public void PlayAndCacheSoundWithName(string clipName, Transform parent, float delay, Vector3 pos)
        {
            AudioSource source = null;
            for (int i = 0; i < _cachedSounds.Count; i++)
            {
                if (_cachedSounds[i] != null && !_cachedSounds[i].isPlaying && !_pendingSounds.Contains(_cachedSounds[i]))
                {
                    source = _cachedSounds[i];
                    break;
                }
            }
            if (source == null)
            {
                GameObject go = new GameObject("sound");
                source = go.AddComponent<AudioSource>();
                _cachedSounds.Add(source);
            }
            // Parented under this manager when no parent is given. The world position is set after
            // parenting.
            source.transform.parent = parent != null ? parent : transform;
            source.transform.position = pos;
            source.gameObject.name = clipName;
            source.clip = LoadClip(clipName);
            source.loop = false;
            Apply(source, true);
            if (delay > 0f)
            {
                _pendingSounds.Add(source);
                StartCoroutine(PlayDelayed(source, delay));
            }
            else
            {
                source.Play();
            }
        }

        private System.Collections.IEnumerator PlayDelayed(AudioSource source, float delay)
        {
            yield return new WaitForSeconds(delay);
            // Removed from the pending set before the null check, so a destroyed source does not
            // linger there.
            _pendingSounds.Remove(source);
            if (source != null)
            {
                source.Play();
            }
        }

        public void StopPersistAudio(string type)
        {
            PersistAudio audio;
            if (_persistAudios.TryGetValue(type, out audio) && audio.source != null)
            {
                // Only stops the source; the entry stays, and a later request for the type reuses
                // it.
                audio.source.Stop();
            }
        }

        private void ClearPersist(System.Predicate<PersistAudio> match)
        {
            List<string> types = new List<string>();
            foreach (var pair in _persistAudios)
            {
                if (match(pair.Value))
                {
                    types.Add(pair.Key);
                }
            }
            for (int i = 0; i < types.Count; i++)
            {
                PersistAudio audio = _persistAudios[types[i]];
                _persistAudios.Remove(types[i]);
                if (audio.source != null)
                {
                    audio.source.Stop();
                    // The entry is destroyed outright, so the next request for that type builds a
                    // new source.
                    Destroy(audio.source.gameObject);
                }
            }
        }

        public void ClearAllPersistSound()
        {
            ClearPersist(audio => true);
        }

        /// <summary>
        /// 切换地图：清掉随地图的声音（地图音乐）
        /// </summary>
        public void ClearMapRelPersistAudio()
        {
            ClearPersist(audio => audio.mapRelative);
        }

        /// <summary>
        /// 停掉所有音乐（音效保留）
        /// </summary>
        public void DestroyMusic()
        {
            ClearPersist(audio => !audio.isSound);
        }

        /// <summary>
        /// 播放地图的背景音乐（按地图id命名，0 为选角场景）
        /// </summary>
        public void LoadMapMusics(int mapId)
        {
            // Map 3 plays "mx_map_3", looping, as map-relative music.
            PlayPersist(MapMusicType, "mx_map_" + mapId, true, false, true);
        }
    }
}
