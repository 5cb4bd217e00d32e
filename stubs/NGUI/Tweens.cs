// Stand-in for NGUI: the tween components (UITweener, TweenPosition, TweenRotation) that move the transform in Update.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut }

    public Method method;
    public float duration = 1f;
    protected bool loop;
    float factor, direction = 1f;

    public void Play(bool forward)
    {
        direction = forward ? 1f : -1f;
        enabled = true;
    }

    // Back to the start of the current direction.
    public void Reset()
    {
        factor = direction > 0f ? 0f : 1f;
        Sample();
    }

    void Update()
    {
        factor += direction * Time.deltaTime / (duration > 0f ? duration : 1e-4f);
        if (loop) factor -= (float)System.Math.Floor(factor);
        else if (factor >= 1f || factor <= 0f)
        {
            factor = factor >= 1f ? 1f : 0f;
            enabled = false;
        }
        Sample();
    }

    void Sample()
    {
        float f = factor;
        if (method == Method.EaseIn) f *= f;
        else if (method == Method.EaseOut) f = 1f - (1f - f) * (1f - f);
        else if (method == Method.EaseInOut) f = f < 0.5f ? 2f * f * f : 1f - 2f * (1f - f) * (1f - f);
        OnUpdate(f);
    }

    protected abstract void OnUpdate(float f);
}

// Moves localPosition from `from` to `to` once.
public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float f) => transform.localPosition = from + (to - from) * f;
}

// Turns localRotation from `from` to `to` (Euler degrees), over and over while enabled.
public class TweenRotation : UITweener
{
    public Vector3 from, to;
    public TweenRotation() { loop = true; }

    protected override void OnUpdate(float f)
    {
        var e = from + (to - from) * f;
        transform.localRotation = Quaternion.Euler(e.x, e.y, e.z);
    }
}
