// Stand-in for UnityEngine.Audio: the mixer keeps its exposed float levels and the snapshot it
// moved to; nothing sounds.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> levels = new Dictionary<string, float>();
        public AudioMixerSnapshot currentSnapshot;
        public bool SetFloat(string name, float value) { levels[name] = value; return true; }
        public bool ClearFloat(string name) { return levels.Remove(name); }
        public bool GetFloat(string name, out float value) { return levels.TryGetValue(name, out value); }
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer;
        public void TransitionTo(float timeToReach) { if (audioMixer != null) audioMixer.currentSnapshot = this; }
    }
}
