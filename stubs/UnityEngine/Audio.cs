// Stand-in for Unity audio with no device: AudioClip keeps its name and length (read from the
// Ogg or WAV file it was loaded from); AudioSource keeps clip, volume, loop, time and isPlaying
// and advances time with the frame loop; AudioMixer keeps its groups.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;

namespace UnityEngine
{
    public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }
    public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, MPEG = 13, OGGVORBIS = 14, WAV = 20 }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public int frequency { get; private set; } = 44100;
        public AudioDataLoadState loadState { get; private set; } = AudioDataLoadState.Loaded;

        /// <summary>A clip from file bytes: Ogg Vorbis (rate from the first page, samples from the last granule) or WAV.</summary>
        internal static AudioClip FromFile(string name, byte[] data)
        {
            AudioClip clip = new AudioClip { name = name };
            if (data == null) { clip.loadState = AudioDataLoadState.Failed; return clip; }
            if (data.Length > 40 && data[0] == 'O' && data[1] == 'g' && data[2] == 'g' && data[3] == 'S')
            {
                int header = 27 + data[26];
                if (data.Length > header + 16 && data[header] == 1) clip.frequency = BitConverter.ToInt32(data, header + 12);
                long granule = 0;
                for (int i = 0; i + 14 <= data.Length; i++)
                {
                    if (data[i] == 'O' && data[i + 1] == 'g' && data[i + 2] == 'g' && data[i + 3] == 'S')
                    {
                        long g = BitConverter.ToInt64(data, i + 6);
                        if (g > 0) granule = g;
                    }
                }
                if (clip.frequency > 0) clip.length = (float)granule / clip.frequency;
            }
            else if (data.Length > 44 && data[0] == 'R' && data[1] == 'I' && data[2] == 'F' && data[3] == 'F')
            {
                clip.frequency = BitConverter.ToInt32(data, 24);
                int byteRate = BitConverter.ToInt32(data, 28);
                for (int i = 12; i + 8 <= data.Length;)
                {
                    int size = BitConverter.ToInt32(data, i + 4);
                    if (data[i] == 'd' && data[i + 1] == 'a' && data[i + 2] == 't' && data[i + 3] == 'a')
                    {
                        if (byteRate > 0) clip.length = (float)size / byteRate;
                        break;
                    }
                    i += 8 + size;
                }
            }
            return clip;
        }
    }

    public class AudioSource : Behaviour, IEngineBehaviour
    {
        private static readonly List<AudioSource> sources = new List<AudioSource>();
        private float playTime;
        private bool playing;
        private bool paused;
        private AudioClip currentClip;

        static AudioSource()
        {
            Engine.Ticked += dt => { foreach (AudioSource s in sources.ToArray()) s.Advance(dt); };
        }

        public AudioSource() { sources.Add(this); }

        public AudioClip clip
        {
            get { return currentClip; }
            set { currentClip = value; playTime = 0f; }
        }

        private float volumeValue = 1f;

        public float volume { get { return volumeValue; } set { volumeValue = Mathf.Clamp01(value); } }
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool isPlaying { get { return playing && !paused && isActiveAndEnabled; } }

        public float time
        {
            get { return playTime; }
            set { playTime = currentClip != null ? Mathf.Clamp(value, 0f, currentClip.length) : 0f; }
        }

        public void Play()
        {
            // A disabled source returns here without a message, whereas Unity logs a warning that
            // a disabled audio source cannot play.
            if (currentClip == null || !isActiveAndEnabled) return;
            if (!paused || !playing) playTime = 0f;
            playing = true;
            paused = false;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            playTime = 0f;
        }

        public void Pause() { if (playing) paused = true; }
        public void UnPause() { paused = false; }

        private void Advance(float dt)
        {
            if (destroyed) { sources.Remove(this); return; }
            if (!isPlaying || currentClip == null) return;
            playTime += dt * pitch;
            if (playTime < currentClip.length) return;
            if (loop && currentClip.length > 0) playTime %= currentClip.length;
            else { playing = false; playTime = 0f; }
        }

        void IEngineBehaviour.OnEngineEnable() { if (playOnAwake && currentClip != null && !playing) Play(); }
        void IEngineBehaviour.OnEngineDisable() { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    public class AudioMixer : Object
    {
        private readonly Dictionary<string, AudioMixerGroup> groups = new Dictionary<string, AudioMixerGroup>();

        /// <summary>The group at that path ("Master/BGM"), made on first ask since the mixer asset is not shipped.</summary>
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            // Any path gets a group here, made and kept on first ask, and the array always holds
            // just that one group; Unity returns only the groups the mixer asset has, which can be
            // several matches or none.
            string key = subPath ?? string.Empty;
            if (!groups.TryGetValue(key, out AudioMixerGroup g))
            {
                g = new AudioMixerGroup { name = key.Split('/').Last() };
                groups[key] = g;
            }
            return new[] { g };
        }
    }
}
