// Stand-in for LeanTween: linear moves of a game object along x or y over time, ticked each frame by a
// hidden object kept across scenes, with only the members the game's scripts call.
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
	internal GameObject target;
	internal bool alongX;
	internal float from, to, duration, passed;
	internal bool pingPong;

	public LTDescr setLoopPingPong()
	{
		pingPong = true;
		return this;
	}
}

public static class LeanTween
{
	static readonly List<LTDescr> tweens = new List<LTDescr>();
	static GameObject ticker;

	public static LTDescr moveX(GameObject gameObject, float to, float time)
	{
		return Add(gameObject, true, gameObject.transform.position.x, to, time);
	}

	public static LTDescr moveY(GameObject gameObject, float to, float time)
	{
		return Add(gameObject, false, gameObject.transform.position.y, to, time);
	}

	static LTDescr Add(GameObject target, bool alongX, float from, float to, float time)
	{
		if(ticker == null)
		{
			ticker = new GameObject("~LeanTween");
			ticker.AddComponent<LeanTweenTicker>();
			Object.DontDestroyOnLoad(ticker);
		}
		LTDescr d = new LTDescr { target = target, alongX = alongX, from = from, to = to, duration = time };
		tweens.Add(d);
		return d;
	}

	public static bool isTweening(GameObject gameObject)
	{
		return tweens.Exists(d => d.target == gameObject);
	}

	public static void cancel(GameObject gameObject)
	{
		tweens.RemoveAll(d => d.target == gameObject);
	}

	internal static void Tick(float deltaTime)
	{
		tweens.RemoveAll(d => d.target == null);
		foreach(LTDescr d in tweens.ToArray())
		{
			d.passed += deltaTime;
			// Progress here is always linear, with no easing. LeanTween itself also offers easing
			// curves, delays and other tween kinds set through LTDescr, and this stub imitates
			// none of them.
			float t = d.duration > 0 ? Mathf.Min(1f, d.passed / d.duration) : 1f;
			Vector3 pos = d.target.transform.position;
			if(d.alongX) pos.x = d.from + (d.to - d.from) * t;
			else pos.y = d.from + (d.to - d.from) * t;
			d.target.transform.position = pos;
			if(t < 1f) continue;
			if(d.pingPong)
			{
				float f = d.from;
				d.from = d.to;
				d.to = f;
				d.passed = 0;
			}
			else tweens.Remove(d);
		}
	}
}

public class LeanTweenTicker : MonoBehaviour
{
	void Update()
	{
		LeanTween.Tick(Time.deltaTime);
	}
}
