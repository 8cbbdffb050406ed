/*
 * Plays open and close clips on this object's Animator in response to a Panel's open and close
 * events. SetupPanel must run first, because it stores the panel and subscribes handlers that play
 * a clip only when the tracked state actually changes. Each clip runs in a fresh PlayableGraph
 * that replaces any earlier one. LateUpdate hides the panel object once the panel is closed and
 * the close clip's length has passed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.Playables;

public class AnimatedPanel : MonoBehaviour, IPanelSetup, IAnimationClipSource {
    public AnimationClip open;
    public AnimationClip close;

    Panel panel;

    PlayableGraph graph;
    float closeStartedTime;
    /// <summary>
    /// Starts false, so a close event that arrives before any open event does nothing.
    /// </summary>
    bool currentOpen;

    public void SetupPanel(Panel panel) {
        this.panel = panel;
        panel.onOpen += () => {
            if (!currentOpen) {
                PlayAnimation(open);
                currentOpen = true;
            }
        };

        panel.onClose += () => {
            if (currentOpen) {
                panel.gameObject.SetActive(true);
                PlayAnimation(close);
                closeStartedTime = Time.time;
                currentOpen = false;
            }
        };
    }

    void LateUpdate() {
        // Example: a close at time 10 with a 0.5 s clip hides the object on the first LateUpdate
        // after time 10.5.
        if (!panel.isOpen & Time.time > closeStartedTime + close.length) {
            panel.gameObject.SetActive(false);
        }
    }

    public void PlayAnimation(AnimationClip clip) {
        if (graph.IsValid()) {
            graph.Destroy();
        }
        graph = PlayableGraph.Create();
        var playableOutput = AnimationPlayableOutput.Create(graph, "Animation", GetComponent<Animator>());
        var clipPlayable = AnimationClipPlayable.Create(graph, clip);
        playableOutput.SetSourcePlayable(clipPlayable);
        graph.Play();
    }

    public void StopAnimation() {
        if (graph.IsValid()) {
            graph.Destroy();
        }
    }

    void OnDisable() {
        if (graph.IsValid()) {
            graph.Destroy();
        }
    }

    void OnDestroy() {
        if (graph.IsValid()) {
            graph.Destroy();
        }
    }

    void Reset() {
        panel = GetComponent<Panel>();
    }

    public void GetAnimationClips(List<AnimationClip> results) {
        results.Add(open);
        results.Add(close);
    }
}
