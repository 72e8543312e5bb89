// Stand-in for iTween (a Unity tweening plug-in): MoveTo and ScaleTo take the object from where it is to the
// goal over "time" (or distance / "speed"), linearly, then send "oncomplete" to "oncompletetarget".
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, spring }

	private bool scale;
	private Vector3 from;
	private Vector3 to;
	private float duration;
	private float elapsed;
	private string oncomplete;
	private GameObject oncompletetarget;

	public static Hashtable Hash(params object[] args) {
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) {
		Launch(target, args, false);
	}

	public static void ScaleTo(GameObject target, Hashtable args) {
		Launch(target, args, true);
	}

	// A new tween of the same kind replaces the one running on the target.
	static void Launch(GameObject target, Hashtable args, bool scale) {
		iTween tween = target.components.OfType<iTween>().FirstOrDefault(t => t.scale == scale) ?? target.AddComponent<iTween>();
		tween.scale = scale;
		tween.enabled = true;
		tween.elapsed = 0f;
		tween.from = scale ? target.transform.localScale : target.transform.position;
		tween.to = (Vector3)args[scale ? "scale" : "position"];
		Vector3 gap = tween.to - tween.from;
		float distance = (float)Math.Sqrt(gap.x * gap.x + gap.y * gap.y + gap.z * gap.z);
		tween.duration = args.ContainsKey("speed") ? distance / Convert.ToSingle(args["speed"]) : Convert.ToSingle(args["time"]);
		tween.oncomplete = args["oncomplete"] as string;
		tween.oncompletetarget = args["oncompletetarget"] as GameObject ?? target;
	}

	void Update() {
		elapsed += Time.deltaTime;
		float t = duration > 0f ? Math.Min(1f, elapsed / duration) : 1f;
		Vector3 value = from + (to - from) * t;
		if (scale) {
			transform.localScale = value;
		} else {
			transform.position = value;
		}
		if (t < 1f) {
			return;
		}
		enabled = false;
		if (oncomplete != null) {
			oncompletetarget.SendMessage(oncomplete);
		}
	}
}
