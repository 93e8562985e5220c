// Stand-in for the Unity engine's audio and Resources loading: clips have a name and a length and
// sources keep time, with no sound; assets load from Resources/ beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };

        // The length comes from the wave header: the data chunk's size over the bytes per second.
        internal static AudioClip FromWave(string name, byte[] wave)
        {
            int byteRate = 1, size = 0;
            for (int at = 12; at + 8 <= wave.Length; at += 8 + BitConverter.ToInt32(wave, at + 4))
            {
                string chunk = System.Text.Encoding.ASCII.GetString(wave, at, 4);
                if (chunk == "fmt ")
                    byteRate = BitConverter.ToInt32(wave, at + 16);
                if (chunk == "data")
                    size = BitConverter.ToInt32(wave, at + 4);
            }
            return new AudioClip { name = name, length = (float)size / byteRate };
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    // Plays without sound: isPlaying holds from Play or PlayDelayed until the delay and the clip's
    // length have passed, or until Pause or Stop. A destroyed source throws, as in Unity.
    public class AudioSource : Behaviour
    {
        AudioClip _clip;
        bool playing, paused;
        double endTime, remaining;
        public float volume = 1f;

        void Check()
        {
            if (destroyed)
                throw new MissingReferenceException("The AudioSource has been destroyed but is still used.");
        }

        public AudioClip clip
        {
            get
            {
                Check();
                return _clip;
            }
            set
            {
                Check();
                if (value != _clip)
                    paused = playing = false;
                _clip = value;
            }
        }

        public bool isPlaying
        {
            get
            {
                Check();
                return playing && _clip != null && Engine.now < endTime;
            }
        }

        public void Play()
        {
            Check();
            endTime = Engine.now + (paused ? remaining : _clip?.length ?? 0);
            playing = true;
            paused = false;
        }

        public void PlayDelayed(float delay)
        {
            paused = false;
            Play();
            endTime += delay;
        }

        public void Pause()
        {
            if (!isPlaying)
                return;
            remaining = endTime - Engine.now;
            paused = true;
            playing = false;
        }

        public void Stop()
        {
            Check();
            playing = paused = false;
        }
    }

    public class ResourceRequest
    {
        internal int frame;

        public Object asset { get; internal set; }

        // Done from the frame after the request on.
        public bool isDone => Engine.frame > frame;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>
        /// Assets come from files in a Resources folder beside the program and are cached by path,
        /// unlike Unity, which reads them from the built player's packed resources.
        /// </summary>
        public static ResourceRequest LoadAsync(string path)
        {
            if (!loaded.TryGetValue(path, out Object asset))
                loaded[path] = asset = Load(path);
            return new ResourceRequest { asset = asset, frame = Engine.frame };
        }

        static Object Load(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            string name = Path.GetFileName(path);
            switch (Path.GetExtension(file ?? ""))
            {
                case ".wav": return AudioClip.FromWave(name, File.ReadAllBytes(file));
                case ".cubemap": return new Cubemap { name = name };
                // A PNG yields an empty 0 by 0 texture carrying only its name. Unity would load
                // the image with its size and pixels.
                case ".png": return new Texture2D(0, 0) { name = name };
                default: return null;
            }
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (string path in loaded.Where(p => p.Value == assetToUnload && assetToUnload != null).Select(p => p.Key).ToList())
                loaded.Remove(path);
        }
    }
}
