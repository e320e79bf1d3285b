// Replacement for the iTween library (a Unity asset): Hash and the MoveTo/ScaleTo calls the scripts
// make, with their keys read case-insensitively; the object moves or scales to the target over
// "time" seconds after "delay" seconds (local position with "isLocal").
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Hashtable args;
	bool scale;
	Vector3 from, to;
	float startAt, duration;

	public static Hashtable Hash(params object[] keysAndValues)
	{
		var table = new Hashtable(System.StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < keysAndValues.Length; i += 2) table[keysAndValues[i].ToString()] = keysAndValues[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, false); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, true); }

	static void Launch(GameObject target, Hashtable args, bool scale)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.args = new Hashtable(args, System.StringComparer.OrdinalIgnoreCase);
		tween.scale = scale;
		tween.startAt = Time.time + Number(tween.args, "delay", 0f);
		tween.duration = Number(tween.args, "time", 1f);
	}

	static float Number(Hashtable args, string key, float fallback) { return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : fallback; }
	bool Local { get { return args.ContainsKey("islocal") && (bool)args["islocal"]; } }
	Vector3 Current { get { return scale ? transform.localScale : Local ? transform.localPosition : transform.position; } set { if (scale) transform.localScale = value; else if (Local) transform.localPosition = value; else transform.position = value; } }

	void Start()
	{
		from = Current;
		Vector3 target = args.ContainsKey(scale ? "scale" : "position") ? (Vector3)args[scale ? "scale" : "position"] : from;
		to = new Vector3(Number(args, "x", target.x), Number(args, "y", target.y), Number(args, "z", target.z));
	}

	void Update()
	{
		if (Time.time < startAt) { from = Current; return; }
		float t = duration > 0f ? (Time.time - startAt) / duration : 1f;
		// A straight linear blend, with no easing. iTween's default ease for MoveTo and ScaleTo is
		// easeOutExpo.
		Current = Vector3.Lerp(from, to, t);
		if (t >= 1f) Destroy(this);
	}
}
