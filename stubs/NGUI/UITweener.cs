// Replacement for the NGUI toolkit's tweens: each frame the tween moves its factor by the frame's time
// over its duration and applies its value; a Once tween that reaches its end disables itself and runs
// onFinished. Own code written from the game's calls.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		PingPong
	}

	public enum Method
	{
		Linear,
		EaseOut
	}

	public Style style = Style.Once;
	public Method method = Method.Linear;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private float m_Factor;
	private float m_Direction = 1f;

	protected abstract void OnUpdate(float factor);

	private void Sample()
	{
		float factor = Mathf.Clamp01(m_Factor);
		OnUpdate(method == Method.EaseOut ? Mathf.Sin(factor * Mathf.PI * 0.5f) : factor);
	}

	void Update()
	{
		m_Factor += duration > 0f ? m_Direction * Time.deltaTime / duration : m_Direction;
		bool ended = m_Direction > 0f ? m_Factor >= 1f : m_Factor <= 0f;
		if (ended && style == Style.PingPong)
		{
			m_Factor = Mathf.Clamp01(m_Factor);
			m_Direction = -m_Direction;
		}
		Sample();
		if (ended && style == Style.Once)
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	public void Play(bool forward)
	{
		m_Direction = forward ? 1f : -1f;
		enabled = true;
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	/// <summary>
	/// Back to the start of the current direction, applied at once.
	/// </summary>
	public void ResetToBeginning()
	{
		m_Factor = m_Direction > 0f ? 0f : 1f;
		Sample();
	}

	public void SetOnFinished(EventDelegate del)
	{
		onFinished.Clear();
		onFinished.Add(del);
	}

	/// <summary>
	/// The object's tween of this kind, made if it has none, played forward from the start.
	/// </summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener, new()
	{
		T tween = go.GetComponent<T>();
		if (tween == null)
		{
			tween = go.AddComponent<T>();
		}
		tween.style = Style.Once;
		tween.duration = duration;
		tween.m_Direction = 1f;
		tween.m_Factor = 0f;
		tween.enabled = true;
		return tween;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tween = Begin<TweenPosition>(go, duration);
		tween.from = go.transform.localPosition;
		tween.to = pos;
		return tween;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor));
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor)
	{
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.alpha = from + (to - from) * factor;
		}
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = Begin<TweenAlpha>(go, duration);
		UIWidget widget = go.GetComponent<UIWidget>();
		tween.from = widget != null ? widget.alpha : 1f;
		tween.to = alpha;
		return tween;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor)
	{
		GetComponent<UIWidget>().color = Color.Lerp(from, to, factor);
	}
}
