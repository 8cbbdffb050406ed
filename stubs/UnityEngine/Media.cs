// Stand-in for the game engine's audio, animation, playables and sprites: they keep what was played, nothing is heard or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>Every clip played, oldest first.</summary>
        [System.NonSerialized] public List<AudioClip> played = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }

    public class Animator : Behaviour
    {
        [System.NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
        /// <summary>
        /// Any name is stored here. Unity ignores a parameter its controller lacks, so there
        /// GetBool returns false instead of what was set.
        /// </summary>
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
    }
}

namespace UnityEngine.Playables
{
    public struct PlayableGraph
    {
        internal sealed class Data { public bool valid = true; public AnimationClip clip; }
        internal Data data;

        public static PlayableGraph Create() => new PlayableGraph { data = new Data() };
        public bool IsValid() => data != null && data.valid;
        public void Destroy() { if (data != null) data.valid = false; }
        public void Play() { }
        /// <summary>The clip the graph plays.</summary>
        public AnimationClip clip => data?.clip;
    }
}

namespace UnityEngine.Animations
{
    using UnityEngine.Playables;

    public interface IAnimationClipSource
    {
        void GetAnimationClips(List<AnimationClip> results);
    }

    public struct AnimationClipPlayable
    {
        internal AnimationClip clip;
        public static AnimationClipPlayable Create(PlayableGraph graph, AnimationClip clip) => new AnimationClipPlayable { clip = clip };
    }

    public struct AnimationPlayableOutput
    {
        PlayableGraph graph;
        public static AnimationPlayableOutput Create(PlayableGraph graph, string name, Animator target) => new AnimationPlayableOutput { graph = graph };
        public void SetSourcePlayable(AnimationClipPlayable playable) => graph.data.clip = playable.clip;
    }
}
