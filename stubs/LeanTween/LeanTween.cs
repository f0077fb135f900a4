// Stand-in for LeanTween (tweening library): tweens of a value, a scale or a RectTransform's x, advanced every frame
// by Time.deltaTime from a hidden runner object, with easing, clamp loops, pause/resume, onComplete and cancel.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescrOptional
{
    public Action onComplete;
}

public class LTDescr
{
    static int nextId = 1;

    internal GameObject target;
    internal Action<float> apply;
    internal Action begin;
    internal float time;
    internal float passed;
    internal int createdFrame;
    internal int loopsLeft = 1;
    internal bool paused;
    internal bool easeInOutQuart;

    internal LTDescr(GameObject target, float time)
    {
        this.target = target;
        this.time = time;
        id = uniqueId = nextId++;
        createdFrame = Time.frameCount;
    }

    public int id { get; private set; }
    public int uniqueId { get; private set; }
    public LTDescrOptional optional { get; } = new LTDescrOptional();
    public bool hasExtraOnCompletes { get { return optional.onComplete != null; } }

    public LTDescr setOnComplete(Action onComplete) { optional.onComplete = onComplete; return this; }
    public LTDescr setEaseInOutQuart() { easeInOutQuart = true; return this; }
    public LTDescr setLoopOnce() { loopsLeft = 1; return this; }
    public LTDescr setLoopClamp() { loopsLeft = -1; return this; }
    public LTDescr setLoopClamp(int loops) { loopsLeft = loops < 1 ? -1 : loops; return this; }
    public LTDescr pause() { paused = true; return this; }
    public LTDescr resume() { paused = false; return this; }

    float Ease(float t)
    {
        // Without setEaseInOutQuart the ratio passes through unchanged, like LeanTween's default
        // linear ease; no other ease is offered here.
        if (!easeInOutQuart) return t;
        return t < 0.5f ? 8f * t * t * t * t : 1f - 8f * (1f - t) * (1f - t) * (1f - t) * (1f - t);
    }

    // Moves the tween on by dt; answers true when it has ended.
    internal bool Advance(float dt)
    {
        if (begin != null) { begin(); begin = null; }
        passed += dt;
        while (true)
        {
            float ratio = time > 0f && passed < time - 1e-5f ? passed / time : 1f;
            apply(Ease(ratio));
            if (ratio < 1f) return false;
            if (loopsLeft > 0 && --loopsLeft == 0) return true;
            if (time <= 0f) return false;
            passed -= time;
        }
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static LeanTweenRunner runner;

    static LTDescr Add(LTDescr tween)
    {
        if (runner == null)
        {
            tweens.Clear();
            var go = new GameObject("~LeanTween");
            go.hideFlags = HideFlags.HideAndDontSave;
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTweenRunner>();
        }
        tweens.Add(tween);
        return tween;
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        var tween = new LTDescr(gameObject, time);
        tween.apply = r => callOnUpdate(from + (to - from) * r);
        return Add(tween);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        var tween = new LTDescr(gameObject, time);
        var t = gameObject.transform;
        Vector3 from = t.localScale;
        tween.begin = () => from = t.localScale;
        tween.apply = r => t.localScale = from + (to - from) * r;
        return Add(tween);
    }

    public static LTDescr moveX(RectTransform rectTrans, float to, float time)
    {
        var tween = new LTDescr(rectTrans.gameObject, time);
        float from = rectTrans.anchoredPosition.x;
        tween.begin = () => from = rectTrans.anchoredPosition.x;
        tween.apply = r => rectTrans.anchoredPosition = new Vector2(from + (to - from) * r, rectTrans.anchoredPosition.y);
        return Add(tween);
    }

    public static void cancel(int uniqueId) { tweens.RemoveAll(t => t.uniqueId == uniqueId); }
    public static void cancel(GameObject gameObject) { tweens.RemoveAll(t => t.target == gameObject); }

    internal static void Update(float dt)
    {
        foreach (var tween in tweens.ToArray())
        {
            if (!tweens.Contains(tween) || tween.paused || tween.createdFrame >= Time.frameCount) continue;
            if (tween.target == null) { tweens.Remove(tween); continue; }
            if (!tween.Advance(dt)) continue;
            tweens.Remove(tween);
            if (tween.optional.onComplete != null) tween.optional.onComplete();
        }
    }
}

// Hidden object created on first use; its Update drives every tween.
internal class LeanTweenRunner : MonoBehaviour
{
    void Update() { LeanTween.Update(Time.deltaTime); }
}
