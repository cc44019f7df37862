// Stand-in for the iTween tweening plug-in: each tween is a component on its target that runs on the simulated clock.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only these ease curves exist in this stub; iTween also offers others, such as spring,
	/// easeInBounce and easeOutElastic, which cannot be chosen here.
	/// </summary>
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeInQuart, easeOutQuart, easeOutQuint, easeInSine, easeOutSine, easeInOutSine, easeOutExpo, easeInOutExpo, easeInBack, easeOutBack }
	public enum LoopType { none, loop, pingPong }

	// Every running tween, for Pause/Resume/Stop and the one-tween-per-kind rule.
	static readonly List<iTween> live = new List<iTween>();

	Hashtable args;
	string type, method, tweenName;
	float time, delay, elapsed, lastReal, value;
	bool realTime, local, started, done, isChild;
	EaseType ease;
	LoopType loop;
	Vector3 from, to, last;
	Vector3[] path;
	Material[] mats;
	Color[] fromC, toC;

	public static Hashtable Hash(params object[] pairs)
	{
		Hashtable h = new Hashtable();
		// An odd number of arguments silently drops the last one here, whereas iTween logs an
		// error and returns null for an uneven count.
		for (int i = 0; i + 1 < pairs.Length; i += 2) h[pairs[i]] = pairs[i + 1];
		return h;
	}

	public static void ColorTo(GameObject target, Color color, float time) { ColorTo(target, Hash("color", color, "time", time)); }
	public static void FadeTo(GameObject target, float alpha, float time) { FadeTo(target, Hash("alpha", alpha, "time", time)); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void MoveBy(GameObject target, Vector3 amount, float time) { MoveBy(target, Hash("amount", amount, "time", time)); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
	public static void ScaleFrom(GameObject target, Vector3 scale, float time) { ScaleFrom(target, Hash("scale", scale, "time", time)); }
	public static void PunchScale(GameObject target, Vector3 amount, float time) { PunchScale(target, Hash("amount", amount, "time", time)); }
	public static void ShakeScale(GameObject target, Vector3 amount, float time) { ShakeScale(target, Hash("amount", amount, "time", time)); }

	public static void ColorTo(GameObject target, Hashtable args) { Colour(target, Clean(args), "to"); }
	public static void ColorFrom(GameObject target, Hashtable args) { Colour(target, Clean(args), "from"); }
	public static void FadeTo(GameObject target, Hashtable args) { Colour(target, Alpha(Clean(args)), "to"); }
	public static void FadeFrom(GameObject target, Hashtable args) { Colour(target, Alpha(Clean(args)), "from"); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, "move", "from"); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, "move", "by"); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate", "to"); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, "rotate", "by"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", "to"); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, "scale", "from"); }
	public static void ScaleBy(GameObject target, Hashtable args) { Launch(target, args, "scale", "by"); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, "punch", "scale"); }
	public static void PunchRotation(GameObject target, Hashtable args) { Launch(target, args, "punch", "rotation"); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, "shake", "position"); }
	public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, args, "shake", "rotation"); }
	public static void ShakeScale(GameObject target, Hashtable args) { Launch(target, args, "shake", "scale"); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value", "to"); }

	/// <summary>Called every frame: turns the rotation part of the way toward the target, arriving in about "time" seconds.</summary>
	public static void RotateUpdate(GameObject target, Hashtable args)
	{
		if (target == null) return;
		args = Clean(args);
		bool isLocal = args["islocal"] is bool b && b;
		Transform tr = target.transform;
		Vector3 cur = isLocal ? tr.localEulerAngles : tr.eulerAngles;
		Vector3 goal = args["rotation"] is Transform t ? (isLocal ? t.localEulerAngles : t.eulerAngles) : args["rotation"] is Vector3 v ? v : cur;
		float span = args["time"] is float f && f > 0f ? f : 1f;
		float k = 1f - MathF.Exp(-Time.deltaTime * 4f / span);
		Vector3 next = new Vector3(cur.x + Turn(cur.x, goal.x) * k, cur.y + Turn(cur.y, goal.y) * k, cur.z + Turn(cur.z, goal.z) * k);
		if (isLocal) tr.localEulerAngles = next; else tr.eulerAngles = next;
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween t in live.ToArray()) if (t != null && t.gameObject == target) t.Dispose();
	}

	public static void Stop(GameObject target, bool includechildren)
	{
		if (target == null) return;
		Stop(target);
		if (includechildren) foreach (Transform child in target.transform) Stop(child.gameObject, true);
	}

	public static void StopByName(GameObject target, string name)
	{
		foreach (iTween t in live.ToArray()) if (t != null && t.gameObject == target && t.tweenName == name) t.Dispose();
	}

	public static void Pause() { foreach (iTween t in live.ToArray()) if (t != null) t.enabled = false; }
	public static void Resume() { foreach (iTween t in live.ToArray()) if (t != null) t.enabled = true; }

	// Keys lower-cased; int/double/long numbers become float, as every value key is read as float.
	static Hashtable Clean(Hashtable args)
	{
		Hashtable h = new Hashtable();
		foreach (DictionaryEntry e in args)
		{
			object v = e.Value;
			if (v is int || v is double || v is long || v is short || v is decimal) v = Convert.ToSingle(v);
			h[e.Key is string s ? s.ToLowerInvariant() : e.Key] = v;
		}
		return h;
	}

	static Hashtable Alpha(Hashtable args)
	{
		if (args.Contains("alpha")) args["a"] = args["alpha"];
		else if (args.Contains("amount")) args["a"] = args["amount"];
		return args;
	}

	// Color tweens reach the children too (unless includechildren is false); child tweens send no callbacks.
	static void Colour(GameObject target, Hashtable args, string method)
	{
		if (target == null) return;
		if (!(args["includechildren"] is bool inc) || inc)
			foreach (Transform child in target.transform)
			{
				Hashtable copy = (Hashtable)args.Clone();
				copy["ischild"] = true;
				Colour(child.gameObject, copy, method);
			}
		Launch(target, args, "color", method);
	}

	static void Launch(GameObject target, Hashtable args, string type, string method)
	{
		if (target == null) return; // a destroyed object gets no tween
		iTween t = target.AddComponent<iTween>();
		t.Init(type == "color" ? args : Clean(args), type, method);
	}

	void Init(Hashtable a, string tweenType, string tweenMethod)
	{
		args = a; type = tweenType; method = tweenMethod;
		// A "speed" key is not read in this stub; iTween uses it in place of "time", deriving the
		// duration from the distance to cover.
		time = F("time", 1f);
		delay = F("delay", 0f);
		ease = args["easetype"] is EaseType e ? e : type == "color" ? EaseType.linear : EaseType.easeOutExpo;
		loop = args["looptype"] is LoopType l ? l : LoopType.none;
		realTime = args["ignoretimescale"] is bool r && r;
		local = args["islocal"] is bool il && il;
		tweenName = args["name"] as string;
		isChild = args.Contains("ischild");
		lastReal = Time.realtimeSinceStartup;
		live.Add(this);
		if (method == "from") { Prepare(); Apply(0f); } // a From tween shows its start at once, even while delayed
	}

	void OnEnable() { lastReal = Time.realtimeSinceStartup; }
	void OnDestroy() { live.Remove(this); }

	void Update()
	{
		if (done) return;
		float now = Time.realtimeSinceStartup;
		elapsed += realTime ? now - lastReal : Time.deltaTime;
		lastReal = now;
		if (elapsed < delay) return;
		if (!started)
		{
			// No "onstart" message is sent when the tween begins, unlike iTween, which calls
			// onstart with its onstarttarget and onstartparams.
			started = true;
			if (Conflict()) return;
			if (method != "from") Prepare();
		}
		float run = elapsed - delay;
		if (loop == LoopType.none)
		{
			if (run >= time || time <= 0f) { Finish(); return; }
			Apply(run / time);
		}
		else
		{
			float cycles = time > 0f ? run / time : 0f;
			int n = (int)cycles;
			float p = cycles - n;
			Apply(loop == LoopType.pingPong && n % 2 == 1 ? 1f - p : p);
		}
		Callback("onupdate");
	}

	// A newer tween of the same kind replaces a running one; an identical one is dropped instead.
	bool Conflict()
	{
		if (type == "value") return false;
		foreach (iTween o in live.ToArray())
		{
			if (o == null || o == this || o.done || !o.started || o.gameObject != gameObject || o.type != type || o.method != method) continue;
			if (SameArgs(o.args)) { Dispose(); return true; }
			o.Dispose();
		}
		return false;
	}

	bool SameArgs(Hashtable other)
	{
		if (other.Count != args.Count) return false;
		foreach (DictionaryEntry e in args)
			if (!other.Contains(e.Key) || !Equals(other[e.Key], e.Value)) return false;
		return true;
	}

	void Finish()
	{
		Apply(1f);
		Callback("onupdate");
		Dispose();
		Callback("oncomplete");
	}

	void Dispose()
	{
		done = true;
		live.Remove(this);
		Destroy(this);
	}

	void Callback(string kind)
	{
		if (isChild || !(args[kind] is string message)) return;
		object t = args[kind + "target"];
		GameObject target = t == null ? gameObject : t as GameObject;
		if (target == null) return;
		object param = kind == "onupdate" && type == "value" ? value : args[kind + "params"];
		target.SendMessage(message, param, SendMessageOptions.DontRequireReceiver);
	}

	float F(string key, float d) { return args[key] is float f ? f : d; }

	// Vector from a key (Vector3, Transform or one number for all axes), then single axes from "x", "y", "z".
	Vector3 Target(string key, Vector3 current, bool position)
	{
		object v = args[key];
		Vector3 r = current;
		if (v is Vector3 v3) r = v3;
		else if (v is Transform t) r = position ? (local ? t.localPosition : t.position) : t.localScale;
		else if (v is float f) r = new Vector3(f, f, f);
		return Axes(r);
	}

	Vector3 Axes(Vector3 r)
	{
		if (args["x"] is float x) r.x = x;
		if (args["y"] is float y) r.y = y;
		if (args["z"] is float z) r.z = z;
		return r;
	}

	void Prepare()
	{
		Transform tr = transform;
		switch (type)
		{
			case "move":
				if (method == "by") { to = Target("amount", Vector3.zero, true); last = Vector3.zero; break; }
				from = local ? tr.localPosition : tr.position;
				if (args["path"] is Vector3[] p && p.Length > 0)
				{
					List<Vector3> pts = new List<Vector3>(p);
					if (pts[0] != from) pts.Insert(0, from);
					path = pts.ToArray();
					to = path[path.Length - 1];
				}
				else to = Target("position", from, true);
				break;
			case "scale":
				from = tr.localScale;
				if (method == "by") { Vector3 m = Target("amount", Vector3.one, false); to = new Vector3(from.x * m.x, from.y * m.y, from.z * m.z); }
				else to = Target("scale", from, false);
				break;
			case "rotate":
				if (method == "by") { to = Target("amount", Vector3.zero, false) * 360f; last = Vector3.zero; break; }
				from = local ? tr.localEulerAngles : tr.eulerAngles;
				Vector3 goal = args["rotation"] is Transform rt ? Axes(local ? rt.localEulerAngles : rt.eulerAngles) : Target("rotation", from, false);
				to = new Vector3(from.x + Turn(from.x, goal.x), from.y + Turn(from.y, goal.y), from.z + Turn(from.z, goal.z));
				break;
			case "punch":
			case "shake":
				from = method == "scale" ? tr.localScale : method == "rotation" ? tr.localEulerAngles : local ? tr.localPosition : tr.position;
				to = Target("amount", Vector3.zero, false);
				break;
			case "value":
				// Missing "from" or "to" values count as 0 here and only floats tween, while
				// iTween's ValueTo logs an error when onupdate, from or to is absent and also
				// tweens Color, Vector2, Vector3 and Rect values.
				from.x = F("from", 0f);
				to.x = F("to", 0f);
				break;
			case "color":
				// Only a Renderer's materials with a _Color property change in this stub; iTween's
				// colour tweens also reach GUITexture, GUIText and Light components.
				Renderer r = GetComponent<Renderer>();
				List<Material> list = new List<Material>();
				if (r != null) foreach (Material m in r.materials) if (m != null && m.HasProperty("_Color")) list.Add(m);
				mats = list.ToArray();
				fromC = new Color[mats.Length];
				toC = new Color[mats.Length];
				for (int i = 0; i < mats.Length; i++)
				{
					fromC[i] = mats[i].color;
					Color c = args["color"] is Color given ? given : fromC[i];
					if (args["r"] is float cr) c.r = cr;
					if (args["g"] is float cg) c.g = cg;
					if (args["b"] is float cb) c.b = cb;
					if (args["a"] is float ca) c.a = ca;
					toC[i] = c;
					if (method == "from") { toC[i] = fromC[i]; fromC[i] = c; }
				}
				break;
		}
		if (method == "from") { Vector3 s = from; from = to; to = s; }
	}

	void Apply(float p)
	{
		float e = Ease(ease, p);
		Transform tr = transform;
		Vector3 v = from + (to - from) * e;
		switch (type)
		{
			case "move":
				if (method == "by") { v = to * e; tr.Translate(v - last); last = v; }
				else
				{
					if (path != null) v = PathPoint(e);
					if (local) tr.localPosition = v; else tr.position = v;
				}
				break;
			case "scale":
				tr.localScale = v;
				break;
			case "rotate":
				if (method == "by") { v = to * e; tr.Rotate(v - last); last = v; }
				else if (local) tr.localEulerAngles = v; else tr.eulerAngles = v;
				break;
			case "punch":
			case "shake":
				// A punch springs out and settles back with a decaying wobble; a shake jitters randomly, fading out.
				Vector3 off = p >= 1f ? Vector3.zero : type == "punch"
					? to * (MathF.Pow(2f, -10f * p) * MathF.Sin(p * 2f * MathF.PI / 0.3f))
					: new Vector3(Jitter(to.x), Jitter(to.y), Jitter(to.z)) * (1f - p);
				if (method == "scale") tr.localScale = from + off;
				else if (method == "rotation") tr.localEulerAngles = from + off;
				else if (local) tr.localPosition = from + off; else tr.position = from + off;
				break;
			case "value":
				value = v.x;
				break;
			case "color":
				for (int i = 0; i < mats.Length; i++)
				{
					Color a = fromC[i], b = toC[i];
					if (mats[i] != null) mats[i].color = new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e);
				}
				break;
		}
	}

	static float Jitter(float amount) { return amount == 0f ? 0f : UnityEngine.Random.Range(-amount, amount); }

	// Shortest signed turn from angle a to angle b, in degrees.
	static float Turn(float a, float b) { float d = (b - a) % 360f; if (d > 180f) d -= 360f; if (d < -180f) d += 360f; return d; }

	// Catmull-Rom curve through the path points, each segment taking an equal share of the tween.
	Vector3 PathPoint(float e)
	{
		int n = path.Length - 1;
		if (n == 0) return path[0];
		float s = Math.Clamp(e, 0f, 1f) * n;
		int i = Math.Min((int)s, n - 1);
		float u = s - i;
		Vector3 p0 = path[Math.Max(i - 1, 0)], p1 = path[i], p2 = path[i + 1], p3 = path[Math.Min(i + 2, n)];
		return (p1 * 2f + (p2 - p0) * u + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * (u * u) + (p1 * 3f - p0 - p2 * 3f + p3) * (u * u * u)) * 0.5f;
	}

	static float Ease(EaseType type, float p)
	{
		const float c1 = 1.70158f, c3 = c1 + 1f;
		float q = 1f - p;
		switch (type)
		{
			case EaseType.easeInQuad: return p * p;
			case EaseType.easeOutQuad: return 1f - q * q;
			case EaseType.easeInOutQuad: return p < 0.5f ? 2f * p * p : 1f - 2f * q * q;
			case EaseType.easeInCubic: return p * p * p;
			case EaseType.easeInQuart: return p * p * p * p;
			case EaseType.easeOutQuart: return 1f - q * q * q * q;
			case EaseType.easeOutQuint: return 1f - q * q * q * q * q;
			case EaseType.easeInSine: return 1f - MathF.Cos(p * MathF.PI / 2f);
			case EaseType.easeOutSine: return MathF.Sin(p * MathF.PI / 2f);
			case EaseType.easeInOutSine: return (1f - MathF.Cos(p * MathF.PI)) / 2f;
			case EaseType.easeOutExpo: return p >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * p);
			case EaseType.easeInOutExpo: return p <= 0f ? 0f : p >= 1f ? 1f : p < 0.5f ? MathF.Pow(2f, 20f * p - 10f) / 2f : (2f - MathF.Pow(2f, 10f - 20f * p)) / 2f;
			case EaseType.easeInBack: return c3 * p * p * p - c1 * p * p;
			case EaseType.easeOutBack: return 1f + c3 * (p - 1f) * (p - 1f) * (p - 1f) + c1 * (p - 1f) * (p - 1f);
			default: return p;
		}
	}
}
