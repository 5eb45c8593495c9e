// Stand-in for the LeanTween plug-in: tweens positions, alphas and values frame by frame, with
// delays, eases and completion callbacks. A small replacement written for this project, with only
// the members the game scripts call.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
	linear,
	easeOutCubic,
	easeInOutQuad
}

/// <summary>
/// One tween. The start value is read when the tween starts (after its delay), the eased value
/// is applied each frame, and onComplete runs once after the end value has been applied.
/// </summary>
public class LTDescr
{
	static int s_nextId;

	public int id { get; private set; }
	public LeanTweenType tweenType = LeanTweenType.linear;

	internal GameObject m_target;
	internal bool m_cancelled;
	internal Action m_onComplete;

	float m_time;
	float m_delay;
	float m_passed;
	bool m_started;
	Action m_onStart;
	Action<float> m_onUpdate;

	internal LTDescr(GameObject target, float time, Action onStart, Action<float> onUpdate)
	{
		id = ++s_nextId;
		m_target = target;
		m_time = time;
		m_onStart = onStart;
		m_onUpdate = onUpdate;
	}

	public LTDescr setEase(LeanTweenType easeType) { tweenType = easeType; return this; }
	public LTDescr setOnComplete(Action onComplete) { m_onComplete = onComplete; return this; }
	public LTDescr setDelay(float delay) { m_delay = delay; return this; }

	// True when the tween was made for an object that has since been destroyed.
	internal bool IsTargetDestroyed { get { return !ReferenceEquals(m_target, null) && m_target == null; } }

	// Moves the tween on by deltaTime. Returns true once the end value has been applied.
	internal bool Advance(float deltaTime)
	{
		m_passed += deltaTime;
		if (m_passed < m_delay)
			return false;

		if (!m_started)
		{
			m_started = true;
			if (m_onStart != null)
				m_onStart();
		}

		float t = m_time > 0f ? Mathf.Clamp01((m_passed - m_delay) / m_time) : 1f;
		if (m_onUpdate != null)
			m_onUpdate(Ease(tweenType, t));
		return t >= 1f;
	}

	static float Ease(LeanTweenType type, float t)
	{
		switch (type)
		{
		case LeanTweenType.easeOutCubic:
			return 1f - (1f - t) * (1f - t) * (1f - t);
		case LeanTweenType.easeInOutQuad:
			return t < 0.5f ? 2f * t * t : 1f - (2f - 2f * t) * (2f - 2f * t) / 2f;
		default:
			return t;
		}
	}
}

/// <summary>
/// Hidden behaviour on the "LeanTween" object. The engine's frame loop calls its Update, which
/// advances every tween on scaled time.
/// </summary>
class LeanTweenRunner : MonoBehaviour
{
	internal readonly List<LTDescr> m_tweens = new List<LTDescr>();

	void Update()
	{
		// A copy, so callbacks may start or cancel tweens while this runs.
		foreach (LTDescr tween in m_tweens.ToArray())
		{
			if (tween.m_cancelled)
				continue;
			if (tween.IsTargetDestroyed)
				m_tweens.Remove(tween);
			else if (tween.Advance(Time.deltaTime))
			{
				m_tweens.Remove(tween);
				if (tween.m_onComplete != null)
					tween.m_onComplete();
			}
		}
	}
}

public static class LeanTween
{
	static LeanTweenRunner s_runner;

	// Made on first use. When the scene is cleared the runner is destroyed with its tweens, and
	// the next call makes a new one.
	static LeanTweenRunner Runner
	{
		get
		{
			if (s_runner == null)
				s_runner = new GameObject("LeanTween").AddComponent<LeanTweenRunner>();
			return s_runner;
		}
	}

	public static LTDescr delayedCall(float delay, Action onComplete)
	{
		return Add(null, 0f, null, null).setDelay(delay).setOnComplete(onComplete);
	}

	public static LTDescr move(GameObject gameObject, Vector3 to, float time)
	{
		Vector3 from = Vector3.zero;
		return Add(gameObject, time,
			() => from = gameObject.transform.position,
			e => gameObject.transform.position = Vector3.Lerp(from, to, e));
	}

	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
	{
		Vector3 from = Vector3.zero;
		return Add(gameObject, time,
			() => from = gameObject.transform.localPosition,
			e => gameObject.transform.localPosition = Vector3.Lerp(from, to, e));
	}

	public static LTDescr moveX(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return Tween(gameObject, time, () => t.position.x, to,
			x => t.position = new Vector3(x, t.position.y, t.position.z));
	}

	public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return Tween(gameObject, time, () => t.localPosition.x, to,
			x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z));
	}

	public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return Tween(gameObject, time, () => t.localPosition.y, to,
			y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z));
	}

	public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
	{
		return Tween(gameObject, time, () => from, to, callOnUpdate);
	}

	// Fades the SpriteRenderer's colour alpha, or, without one, the Renderer's material colour
	// alpha (a label's TextMesh).
	public static LTDescr alpha(GameObject gameObject, float to, float time)
	{
		SpriteRenderer sprite = null;
		Material material = null;
		return Tween(gameObject, time,
			() => {
				sprite = gameObject.GetComponent<SpriteRenderer>();
				if (sprite != null)
					return sprite.color.a;
				material = gameObject.GetComponent<Renderer>().material;
				return material.color.a;
			},
			to,
			a => {
				Color c = sprite != null ? sprite.color : material.color;
				c.a = a;
				if (sprite != null)
					sprite.color = c;
				else
					material.color = c;
			});
	}

	// Cancels every tween of the object. A cancelled tween never moves or completes again.
	public static void cancel(GameObject gameObject)
	{
		Cancel(tween => ReferenceEquals(tween.m_target, gameObject));
	}

	// Ids are unique, so the id alone picks the tween (Seat passes its own object when cancelling
	// the marker's tween).
	public static void cancel(GameObject gameObject, int id)
	{
		Cancel(tween => tween.id == id);
	}

	static void Cancel(Predicate<LTDescr> match)
	{
		if (s_runner == null)
			return;
		// Removed tweens are marked, so a copy being updated this frame skips them too.
		s_runner.m_tweens.RemoveAll(tween => tween.m_cancelled = match(tween));
	}

	static LTDescr Tween(GameObject gameObject, float time, Func<float> getFrom, float to, Action<float> apply)
	{
		float from = 0f;
		return Add(gameObject, time, () => from = getFrom(), e => apply(from + (to - from) * e));
	}

	static LTDescr Add(GameObject gameObject, float time, Action onStart, Action<float> onUpdate)
	{
		LTDescr tween = new LTDescr(gameObject, time, onStart, onUpdate);
		Runner.m_tweens.Add(tween);
		return tween;
	}
}
