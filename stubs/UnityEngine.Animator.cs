// Stand-in for Unity's Animator (namespace UnityEngine): named states that triggers and Play move
// between, with host-given clips (length, loop, the state that follows) whose events set a child
// active or inactive or send a message to the object's scripts, as animation events do.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, UnscaledTime }

    /// <summary>A host-given clip of one state.</summary>
    public class AnimationClipInfo
    {
        public string state;
        public float length = 1;
        public bool loop = true;
        /// <summary>The state that follows when a clip that does not loop ends.</summary>
        public string next;
        internal readonly List<(float time, string child, bool active, string message)> events = new List<(float, string, bool, string)>();
        public AnimationClipInfo SetActiveAt(float time, string childPath, bool active) { events.Add((time, childPath, active, null)); return this; }
        public AnimationClipInfo MessageAt(float time, string message) { events.Add((time, null, false, message)); return this; }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
    }

    public class Animator : Behaviour
    {
        public string defaultState = "Idle";
        public AnimatorUpdateMode updateMode;
        /// <summary>Clips and trigger-to-state names, shared by clones as the controller asset is.</summary>
        public Dictionary<string, AnimationClipInfo> clips = new Dictionary<string, AnimationClipInfo>();
        public Dictionary<string, string> triggerStates = new Dictionary<string, string>();
        [NonSerialized] string current;
        [NonSerialized] float stateTime;
        /// <summary>Every trigger set, in order, for the tests to read.</summary>
        [NonSerialized] public readonly List<string> triggersSet = new List<string>();

        public AnimationClipInfo AddClip(string state, float length, bool loop = true, string next = null)
        {
            var clip = new AnimationClipInfo { state = state, length = length, loop = loop, next = next };
            clips[state] = clip;
            return clip;
        }
        public Animator MapTrigger(string trigger, string state) { triggerStates[trigger] = state; return this; }

        string CurrentState { get { return current ?? defaultState; } }

        internal void Reset() { Enter(defaultState); }

        void Enter(string state)
        {
            current = state;
            stateTime = 0;
            Fire(-1, 0);
        }

        public void SetTrigger(string name)
        {
            triggersSet.Add(name);
            string state = triggerStates.TryGetValue(name, out string s) ? s : name;
            if (state != CurrentState) Enter(state);
        }
        public void Play(string stateName) { if (stateName != CurrentState) Enter(stateName); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { state = CurrentState };
        }

        internal static void UpdateAll()
        {
            foreach (Animator a in Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Animator>()).ToList())
                if (a.enabled && !a.destroyed) a.Advance(a.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
        }

        void Advance(float dt)
        {
            if (dt <= 0 || !clips.TryGetValue(CurrentState, out AnimationClipInfo clip) || clip.length <= 0) return;
            float from = stateTime;
            stateTime += dt;
            if (stateTime < clip.length) { Fire(from, stateTime); return; }
            Fire(from, clip.length);
            if (clip.loop)
            {
                stateTime -= clip.length;
                if (current == clip.state) Fire(-1, stateTime);
            }
            else if (clip.next != null && current == clip.state) Enter(clip.next);
            else stateTime = clip.length;
        }

        /// <summary>Runs the events of the current clip with from &lt; time &lt;= to (time 0 on entering).</summary>
        void Fire(float from, float to)
        {
            string state = CurrentState;
            if (!clips.TryGetValue(state, out AnimationClipInfo clip)) return;
            foreach (var ev in clip.events.ToList())
            {
                if (!(ev.time > from && ev.time <= to)) continue;
                if (current != state || destroyed || !gameObject.activeInHierarchy) return;
                if (ev.message != null) gameObject.SendMessage(ev.message);
                else
                {
                    Transform child = transform.Find(ev.child);
                    if (child != null) child.gameObject.SetActive(ev.active);
                }
            }
        }
    }
}
