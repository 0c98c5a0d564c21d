// Stand-in for the Unity engine (not the engine): AudioSource, Animator and the legacy Animation.
// No clips or sound exist here: they keep the state the game sets, and the host advances the
// playing animation's time each frame. Written from what the game calls and the engine's public
// documentation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public struct AnimatorStateInfo
    {
        public int nameHash { get; internal set; }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        // Host side: stands in for the animator controller asset, naming the current state (for
        // example "Base Layer.Idle") from the parameters. With none, the state has hash 0.
        public Func<Animator, string> stateMachine;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                return h;
            }
        }

        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) ? (float)v : 0f; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { nameHash = stateMachine == null ? 0 : StringToHash(stateMachine(this)) };
        }
    }

    public class AnimationState
    {
        public string name { get; internal set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float weight { get; set; }
        public bool enabled { get; set; }
    }

    // States are made on first use, one per clip name. No clip data exists here: while one plays,
    // each frame starts from the pose the hierarchy had when the first clip began, as a clip
    // holding that pose would (parts moved to another parent since are left alone).
    public class Animation : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        [NonSerialized] AnimationState playing;
        [NonSerialized] List<(Transform part, Transform parent, Vector3 position, Quaternion rotation)> pose;

        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name };
                return s;
            }
        }

        public bool isPlaying { get { return playing != null; } }
        public bool IsPlaying(string name) { return playing != null && playing.name == name; }
        public bool Play(string name) { Switch(this[name], true); return true; }
        public void CrossFade(string name) { Switch(this[name], false); }
        public void CrossFade(string name, float fadeLength) { Switch(this[name], false); }

        public AnimationState CrossFadeQueued(string name, float fadeLength, QueueMode queue)
        {
            AnimationState s = this[name];
            Switch(s, true);
            return s;
        }

        void Switch(AnimationState s, bool rewind)
        {
            if (pose == null)
            {
                pose = new List<(Transform, Transform, Vector3, Quaternion)>();
                foreach (Transform t in GetComponentsInChildren<Transform>(true))
                    if (t != transform) pose.Add((t, t.parent, t.localPosition, t.localRotation));
            }
            if (playing != null && playing != s) playing.enabled = false;
            if (rewind || playing != s) s.time = 0f;
            s.enabled = true;
            s.weight = 1f;
            playing = s;
        }

        internal void Sample()
        {
            if (playing == null || !enabled) return;
            foreach (var p in pose)
                if (p.part && p.part.parent == p.parent)
                {
                    p.part.localPosition = p.position;
                    p.part.localRotation = p.rotation;
                }
        }

        internal void Tick(float deltaTime)
        {
            if (playing != null && enabled) playing.time += deltaTime * playing.speed;
        }
    }
}
