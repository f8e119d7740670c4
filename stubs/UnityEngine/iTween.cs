// Stands in for the iTween plug-in: each tween applies its end value once its delay and time have passed, then sends oncomplete.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tween given no time argument ends as soon as its delay has passed here, because the fallback
/// is 0; the iTween plug-in defaults its time to 1 second.
/// </summary>
public class iTween {
	class Tween {
		public GameObject target;
		public string kind;
		public Hashtable args;
		public double start, end;
		public bool captured;
		public Vector3 from;
	}

	static readonly List<Tween> tweens = new List<Tween>();

	public static Hashtable Hash(params object[] args) {
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i].ToString().ToLowerInvariant()] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Add(target, "MoveTo", args); }
	public static void MoveAdd(GameObject target, Hashtable args) { Add(target, "MoveAdd", args); }
	public static void MoveBy(GameObject target, Hashtable args) { Add(target, "MoveBy", args); }
	public static void FadeTo(GameObject target, Hashtable args) { Add(target, "FadeTo", args); }
	public static void RotateAdd(GameObject target, Hashtable args) { Add(target, "RotateAdd", args); }
	public static void ShakePosition(GameObject target, Hashtable args) { Add(target, "ShakePosition", args); }

	// Moves at once.
	public static void MoveUpdate(GameObject target, Hashtable args) {
		if (target) Apply(new Tween { target = target, kind = "MoveTo", args = args });
	}

	static void Add(GameObject target, string kind, Hashtable args) {
		if (!target) return;
		double now = Time.time;
		double start = now + Number(args, "delay", 0);
		Tween t = new Tween { target = target, kind = kind, args = args, start = start, end = start + Number(args, "time", 0) };
		if (start <= now) Capture(t);
		tweens.Add(t);
	}

	// As iTween does, a tween that starts ends the running ones of the same kind on its object.
	static void Capture(Tween t) {
		t.captured = true;
		tweens.RemoveAll(o => o != t && o.captured && o.target == t.target && o.kind == t.kind);
		t.from = t.kind == "MoveAdd" && !Bool(args: t.args, key: "islocal", fallback: false) ? t.target.transform.position : t.target.transform.localPosition;
	}

	// Called once a frame by the engine: tweens due apply in the order started, then send oncomplete.
	internal static void Step() {
		double now = Time.time;
		foreach (Tween t in tweens.ToArray()) {
			if (!t.target) { tweens.Remove(t); continue; }
			if (!tweens.Contains(t)) continue;
			if (!t.captured && t.start <= now) Capture(t);
			if (t.end > now) continue;
			tweens.Remove(t);
			try { Apply(t); } catch (Exception e) { Engine.Log(e.ToString()); continue; }
			object name = Get(t.args, "oncomplete");
			if (name == null) continue;
			object target = Get(t.args, "oncompletetarget") ?? t.target;
			object param = Get(t.args, "oncompleteparams");
			if (target is GameObject && (GameObject)target) ((GameObject)target).SendMessage(name.ToString(), param);
			else if (target is Component && (Component)target) ((Component)target).SendMessage(name.ToString(), param);
		}
	}

	static void Apply(Tween t) {
		Transform tr = t.target.transform;
		bool local = Bool(t.args, "islocal", false);
		Vector3 amount = new Vector3(Number(t.args, "x", 0), Number(t.args, "y", 0), Number(t.args, "z", 0));
		switch (t.kind) {
			case "MoveTo":
				Vector3 p = local ? tr.localPosition : tr.position;
				object position = Get(t.args, "position");
				if (position is Vector3) p = (Vector3)position;
				if (Get(t.args, "x") != null) p.x = amount.x;
				if (Get(t.args, "y") != null) p.y = amount.y;
				if (Get(t.args, "z") != null) p.z = amount.z;
				if (local) tr.localPosition = p; else tr.position = p;
				break;
			case "MoveAdd":
				if (local) tr.localPosition = t.from + amount; else tr.position = t.from + amount;
				break;
			case "MoveBy":
				tr.localPosition = t.from + amount;
				break;
			case "RotateAdd":
				tr.Rotate(amount.x, amount.y, amount.z);
				break;
			case "FadeTo":
				Fade(tr, Number(t.args, "alpha", 0), Bool(t.args, "includechildren", true));
				break;
		}
	}

	static void Fade(Transform tr, float alpha, bool children) {
		Renderer r = tr.gameObject.renderer;
		if (r) {
			Color c = r.material.color;
			c.a = alpha;
			r.material.color = c;
		}
		if (children) foreach (Transform child in tr) Fade(child, alpha, true);
	}

	static object Get(Hashtable args, string key) {
		foreach (DictionaryEntry e in args) if (string.Equals(e.Key.ToString(), key, StringComparison.OrdinalIgnoreCase)) return e.Value;
		return null;
	}

	static float Number(Hashtable args, string key, float fallback) {
		object v = Get(args, key);
		return v == null ? fallback : Convert.ToSingle(v);
	}

	static bool Bool(Hashtable args, string key, bool fallback) {
		object v = Get(args, key);
		return v == null ? fallback : Convert.ToBoolean(v);
	}
}
