// Stand-in for the Unity engine: Animation, AnimationState, AnimationClip, AnimationCurve and Keyframe.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; internal set; }
    }

    public class AnimationState
    {
        float t, n;
        public string name;
        public AnimationClip clip;
        public bool enabled;
        public float speed = 1f;
        public float length => clip ? clip.length : 0f;
        public float time { get => t; set { t = value; n = length > 0f ? value / length : 0f; } }
        public float normalizedTime { get => n; set { n = value; t = value * length; } }
    }

    // Named states; playing one stops the others.
    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        internal readonly List<AnimationState> states = new();

        public AnimationState this[string name] => states.Find(s => s.name == name);

        public void AddClip(AnimationClip clip, string newName)
        {
            if (!clip) { Debug.LogError("Animation.AddClip: the clip for '" + newName + "' is null."); return; }
            RemoveClip(newName);
            states.Add(new AnimationState { name = newName, clip = clip });
        }
        public void RemoveClip(string clipName) => states.RemoveAll(s => s.name == clipName);

        public bool Play()
        {
            var s = clip ? states.Find(x => ReferenceEquals(x.clip, clip)) : null;
            return s != null && Play(s.name);
        }
        public bool Play(string animation)
        {
            var s = this[animation];
            if (s == null) return false;
            foreach (var x in states) x.enabled = false;
            s.enabled = true;
            s.time = 0f;
            return true;
        }
        /// <summary>
        /// CrossFade switches to the state at once with no blending in this stub, unlike Unity,
        /// which fades in over a default of 0.3 seconds.
        /// </summary>
        public void CrossFade(string animation) => Play(animation);

        public bool isPlaying => states.Exists(s => s.enabled);
        public bool IsPlaying(string name) => this[name]?.enabled == true;
        public IEnumerator GetEnumerator() => states.ToArray().GetEnumerator();
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    // Linear between keys, clamped outside them.
    public class AnimationCurve
    {
        readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = (Keyframe[])(keys ?? new Keyframe[0]).Clone();
            Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time));
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));

        public int length => keys.Length;
        public Keyframe this[int index] => keys[index];

        /// <summary>
        /// Keys are joined by straight lines here, while Unity interpolates along each key's
        /// tangents; a curve built from Keyframe(time, value), whose tangents are flat in Unity,
        /// eases between keys there but not here, and only curves made by Linear agree.
        /// </summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                Keyframe a = keys[i - 1], b = keys[i];
                if (time <= b.time) return b.time > a.time ? a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time) : b.value;
            }
            return keys[keys.Length - 1].value;
        }
    }
}
