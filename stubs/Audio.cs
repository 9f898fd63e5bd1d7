// Stand-in for UnityEngine.Audio's AudioMixer: named exposed parameters, 0 dB until set.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> exposed = new();

        /// <summary>
        /// Unity's AudioMixer has no public constructor. This one takes its exposed names, each
        /// starting at 0.
        /// </summary>
        public AudioMixer(params string[] exposedParameters)
        {
            foreach (var p in exposedParameters) exposed[p] = 0f;
        }

        public bool SetFloat(string name, float value)
        {
            if (!exposed.ContainsKey(name)) return false;
            exposed[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => exposed.TryGetValue(name, out value);
    }
}
