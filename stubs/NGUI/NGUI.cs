// Stand-in for the NGUI kit: widgets keep their text, fill, alpha and width; tweens move their value
// from 'from' to 'to' over 'duration' seconds when played; buttons hold what they call on click. Nothing is
// drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public float alpha = 1f;
	public int width = 100;
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

// what a button calls on click: a method of a script
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;
	public EventDelegate (MonoBehaviour target, string methodName) {
		this.target = target;
		this.methodName = methodName;
	}
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
	public List<EventDelegate> onClick = new List<EventDelegate>();
}

public class UIInput : MonoBehaviour
{
	public string value = string.Empty;
}

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float factor;
	int _direction;

	public void PlayForward () { _direction = 1; enabled = true; }
	public void PlayReverse () { _direction = -1; enabled = true; }

	void Update () {
		if (_direction == 0) return;
		// NGUI tweens ignore the time scale
		factor = Mathf.Clamp01(factor + _direction * Host.frameTime / Mathf.Max(duration, 0.0001f));
		apply(factor);
		if (factor <= 0f || factor >= 1f) {
			_direction = 0;
			enabled = false;
		}
	}
	protected abstract void apply (float f);
}

public class TweenAlpha : UITweener
{
	public float from = 0f;
	public float to = 1f;
	public float value;
	protected override void apply (float f) {
		value = Mathf.Lerp(from, to, f);
		UIWidget w = GetComponent<UIWidget>();
		// In this stub only a UIWidget takes the alpha, whereas NGUI's TweenAlpha also fades a
		// UIPanel.
		if (w != null) w.alpha = value;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	public Vector3 value;
	protected override void apply (float f) {
		value = Vector3.Lerp(from, to, f);
		transform.localPosition = value;
	}
}
