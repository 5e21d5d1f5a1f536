using UnityEngine;
using System;

/// <summary>
/// One GHTool tween on an object: one component per kind, a new tween of a kind replaces the old.
/// The start values are taken when the delay is over.
/// </summary>
public class TweenScript : MonoBehaviour {
    public enum Kind { Move, Rotate, Scale, Fade }

    Kind kind;
    Func<Action<float>> begin;
    Action<float> apply;
    float time;
    float delay;
    float elapsed;
    EZAnimation.EASING_TYPE easing;

    public static void Run(GameObject iObject, Kind iKind, float iTime, float iDelay, EZAnimation.EASING_TYPE iEasing, Func<Action<float>> iBegin) {
        TweenScript tween = Array.Find(iObject.GetComponents<TweenScript>(), t => t.kind == iKind);
        if (tween == null) {
            tween = iObject.AddComponent<TweenScript>();
            tween.kind = iKind;
        }
        tween.begin = iBegin;
        tween.apply = null;
        tween.time = iTime;
        tween.delay = iDelay;
        tween.elapsed = 0;
        tween.easing = iEasing;
        tween.enabled = true;
        tween.Step();
    }

    public static void StopAll(GameObject iObject) {
        foreach (TweenScript tween in iObject.GetComponents<TweenScript>()) {
            tween.enabled = false;
        }
    }

    void Update() {
        elapsed += Time.deltaTime;
        Step();
    }

    void Step() {
        if (begin == null) { // a copy made by Instantiate carries no tween
            enabled = false;
            return;
        }
        if (elapsed < delay) {
            return;
        }
        if (apply == null) {
            apply = begin();
        }
        float t = time > 0 ? Mathf.Clamp01((elapsed - delay) / time) : 1;
        apply(Ease(easing, t));
        if (t >= 1) {
            enabled = false;
        }
    }

    // QuadraticIn is t squared and Spring overshoots and settles; the other curves follow their
    // In/Out shape with a quadratic, Linear and Default are linear.
    static float Ease(EZAnimation.EASING_TYPE iEasing, float t) {
        string name = iEasing.ToString();
        if (iEasing == EZAnimation.EASING_TYPE.Spring) {
            return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
        }
        if (name.EndsWith("InOut") || name.EndsWith("OutIn")) {
            return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
        }
        if (name.EndsWith("In")) {
            return t * t;
        }
        if (name.EndsWith("Out")) {
            return 1 - (1 - t) * (1 - t);
        }
        return t;
    }
}
