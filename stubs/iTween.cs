// Replacement for the iTween tween library: moves, scales and fades a GameObject on the frame loop.
using UnityEngine;
using System.Collections;

public class iTween : MonoBehaviour {
	public enum EaseType { easeOutCubic, easeOutQuint, easeInQuint }

	string kind, oncomplete;
	Vector3 from, to;
	float time, elapsed;
	EaseType? ease;

	public static Hashtable Hash(params object[] args) {
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) {
		Launch(target, args, "position", target.transform.position, (Vector3)args["position"]);
	}

	public static void ScaleTo(GameObject target, Hashtable args) {
		Launch(target, args, "scale", target.transform.localScale, (Vector3)args["scale"]);
	}

	// Alpha rides in x.
	public static void FadeTo(GameObject target, Hashtable args) {
		Launch(target, args, "alpha", new Vector3(Alpha(target), 0, 0), new Vector3((float)args["alpha"], 0, 0));
	}

	static void Launch(GameObject target, Hashtable args, string kind, Vector3 from, Vector3 to) {
		foreach (iTween old in target.GetComponents<iTween>())
			if (old.kind == kind) {
				old.enabled = false;
				Destroy(old);
			}
		iTween tw = target.AddComponent<iTween>();
		tw.kind = kind;
		tw.from = from;
		tw.to = to;
		// An int or double time fails the cast to float? and falls back to 1 second, whereas
		// iTween converts such numbers to float.
		tw.time = args["time"] as float? ?? 1;
		tw.ease = args["easetype"] as EaseType?;
		tw.oncomplete = args["oncomplete"] as string;
	}

	void Update() {
		elapsed += Time.deltaTime;
		float t = Mathf.Clamp01(elapsed / time);
		Apply(t < 1 ? Vector3.Lerp(from, to, Ease(t)) : to);
		if (t < 1)
			return;
		GameObject go = gameObject;
		kind = null;
		Destroy(this);
		if (oncomplete != null)
			go.SendMessage(oncomplete);
	}

	float Ease(float t) {
		switch (ease) {
			case EaseType.easeOutCubic: t--; return t * t * t + 1;
			case EaseType.easeOutQuint: t--; return t * t * t * t * t + 1;
			case EaseType.easeInQuint: return t * t * t * t * t;
		}
		// With no easetype the curve is linear, whereas iTween defaults to easeOutExpo.
		return t;
	}

	void Apply(Vector3 v) {
		if (kind == "position")
			transform.position = v;
		else if (kind == "scale")
			transform.localScale = v;
		else
			SetAlpha(v.x);
	}

	static float Alpha(GameObject go) {
		foreach (SpriteRenderer r in go.GetComponentsInChildren<SpriteRenderer>()) return r.color.a;
		foreach (Renderer r in go.GetComponentsInChildren<Renderer>()) return r.material.color.a;
		foreach (TextMesh t in go.GetComponentsInChildren<TextMesh>()) return t.color.a;
		return 1;
	}

	void SetAlpha(float a) {
		foreach (Renderer r in GetComponentsInChildren<Renderer>()) {
			if (r is SpriteRenderer) continue;
			Color c = r.material.color; c.a = a; r.material.color = c;
		}
		foreach (SpriteRenderer r in GetComponentsInChildren<SpriteRenderer>()) {
			Color c = r.color; c.a = a; r.color = c;
		}
		foreach (TextMesh t in GetComponentsInChildren<TextMesh>()) {
			Color c = t.color; c.a = a; t.color = c;
		}
	}
}
