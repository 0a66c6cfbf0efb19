// Stand-ins for NGUI's tweens (NGUI is not shipped): a tweener runs its factor from 0 to 1 over
// `duration` seconds of unscaled simulated time while enabled (once, looping or ping-pong) and
// hands the sampled factor to OnUpdate; TweenPosition moves the local position.
using UnityEngine;

public abstract partial class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float duration = 1f;
    float factor;
    float direction = 1f;

    protected abstract void OnUpdate(float factor, bool isFinished);
    public virtual void SetStartToCurrentValue() { }
    public virtual void SetEndToCurrentValue() { }

    public void ResetToBeginning() { factor = direction < 0 ? 1f : 0f; OnUpdate(factor, false); }
    public void PlayForward() { direction = 1f; enabled = true; }

    void Update()
    {
        factor += RealTime.deltaTime / (duration > 0 ? duration : 1e-6f) * direction;
        bool finished = false;
        if (style == Style.Loop && factor > 1f) factor -= 1f;
        else if (style == Style.PingPong && (factor > 1f || factor < 0f))
        {
            factor = factor > 1f ? 2f - factor : -factor;
            direction = -direction;
        }
        else if (style == Style.Once && (factor > 1f || factor < 0f))
        {
            factor = Mathf.Clamp01(factor);
            finished = true;
        }
        OnUpdate(factor, finished);
        if (finished) enabled = false;
    }
}

public partial class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void OnUpdate(float f, bool isFinished) { transform.localPosition = from * (1f - f) + to * f; }
}
