// Stand-in for NGUI's tweens (NGUI is outside code): UITweener moves a factor between 0 and 1 over
// its duration (unscaled time) while enabled, applies Lerp(from, to, factor) to the transform, and
// at the end applies the end value and disables itself.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	float factor;
	bool forward = true;

	public void Play(bool forward)
	{
		this.forward = forward;
		enabled = true;
	}

	// Rewinds to the start of the current direction.
	public void Reset()
	{
		factor = forward ? 0f : 1f;
		Apply(factor);
	}

	protected void Update()
	{
		factor = Mathf.Clamp01(factor + (forward ? 1f : -1f) * Time.unscaledDeltaTime / duration);
		Apply(factor);
		if (factor != (forward ? 1f : 0f)) return;
		enabled = false;
	}

	protected abstract void Apply(float f);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Apply(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;
	protected override void Apply(float f) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, f)); }
}

public class TweenScale : UITweener
{
	public Vector3 from, to;
	protected override void Apply(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}
