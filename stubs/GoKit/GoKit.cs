/*
 * Stands in for the GoKit tween library, written from its callers in src/ only: Go.to, GoTween and
 * its GoTweenConfig, GoTweenFlow and GoTweenChain, and the ease types. Running tweens, flows and
 * chains sit in one static list and advance once a frame on scaled time, through a "GoKit"
 * GameObject whose GoUpdater is made on first use and again after a scene load destroyed it.
 */
using System.Collections.Generic;
using UnityEngine;

public enum GoEaseType { Linear, QuadOut, BackIn, BackOut, ElasticOut, Spring }

public static class Go
{
	static List<GoTweenBase> running = new List<GoTweenBase>();
	// The updater's GameObject is tested, as a scene load marks the objects destroyed.
	static GameObject updater;

	// The tween starts at once: it takes its start values now and advances from the next update.
	public static GoTween to(object target, float duration, GoTweenConfig config) {
		GoTween tween = new GoTween(target, duration, config);
		tween.begin();
		add(tween);
		return tween;
	}

	internal static void add(GoTweenBase tween) {
		if(!updater) {
			updater = new GameObject("GoKit");
			updater.AddComponent<GoUpdater>();
		}
		if(!running.Contains(tween)) {
			running.Add(tween);
		}
	}

	internal static void remove(GoTweenBase tween) {
		running.Remove(tween);
	}

	// A copy is walked, so onComplete handlers may start or destroy tweens.
	internal static void update(float dt) {
		foreach(GoTweenBase tween in running.ToArray()) {
			if(running.Contains(tween) && tween.update(dt)) {
				running.Remove(tween);
			}
		}
	}

	// Standard easing curves, 0 at t=0 and 1 at t=1, not clamped between.
	internal static float ease(GoEaseType type, float t) {
		const float s = 1.70158f;
		switch(type) {
		case GoEaseType.QuadOut:
			return -t * (t - 2f);
		case GoEaseType.BackIn:
			return t * t * ((s + 1f) * t - s);
		case GoEaseType.BackOut:
			t -= 1f;
			return t * t * ((s + 1f) * t + s) + 1f;
		case GoEaseType.ElasticOut:
			if(t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
			const float p = 0.3f;
			return (float)(System.Math.Pow(2, -10 * t) * System.Math.Sin((t - p / 4f) * 2 * System.Math.PI / p)) + 1f;
		case GoEaseType.Spring:
			// A damped oscillation about 1, scaled so that t=1 gives exactly 1.
			return (float)((1 - System.Math.Cos(5 * System.Math.PI * t) * System.Math.Exp(-5 * t))
				/ (1 - System.Math.Cos(5 * System.Math.PI) * System.Math.Exp(-5)));
		default:
			return t;
		}
	}
}

public class GoUpdater : MonoBehaviour
{
	void Update() {
		Go.update(Time.deltaTime);
	}
}

public abstract class GoTweenBase
{
	// Advances by dt; true once it is over and leaves Go's list.
	internal abstract bool update(float dt);
}

public class GoTween : GoTweenBase
{
	object target;
	GoTweenConfig config;
	List<System.Action<float>> setters;
	float elapsed;
	bool isDone;
	internal float duration;

	internal GoTween(object target, float duration, GoTweenConfig config) {
		this.target = target;
		this.duration = duration;
		this.config = config;
	}

	// Takes the start values from the target, when the tween starts.
	internal void begin() {
		elapsed = 0f;
		isDone = false;
		setters = config.begin(target);
	}

	internal override bool update(float dt) {
		return seek(elapsed + dt);
	}

	// Sets the tween to the given time since its start; true once it is over.
	internal bool seek(float time) {
		UnityEngine.Object obj = target as UnityEngine.Object;
		if(isDone || target == null || (obj is not null && !obj)) {
			return isDone = true;
		}
		elapsed = time;
		bool end = elapsed >= duration;
		// At the end the setters get exactly 1, which sets the end values exactly.
		float t = end ? 1f : Go.ease(config.easeType, elapsed / duration);
		foreach(System.Action<float> set in setters) set(t);
		if(end) {
			isDone = true;
			if(config.complete != null) config.complete(this);
		}
		return end;
	}
}

public class GoTweenConfig
{
	// Each property, given the target, reads its start value and returns a setter of the eased t.
	List<System.Func<object, System.Action<float>>> properties = new List<System.Func<object, System.Action<float>>>();
	internal GoEaseType easeType = GoEaseType.Linear;
	internal System.Action<GoTween> complete;

	internal List<System.Action<float>> begin(object target) {
		return properties.ConvertAll(property => property(target));
	}

	public GoTweenConfig position(Vector3 endValue, bool isRelative) {
		return vector(tr => tr.position, (tr, v) => tr.position = v, endValue, isRelative);
	}

	public GoTweenConfig localPosition(Vector3 endValue, bool isRelative) {
		return vector(tr => tr.localPosition, (tr, v) => tr.localPosition = v, endValue, isRelative);
	}

	public GoTweenConfig scale(float endValue, bool isRelative) {
		return vector(tr => tr.localScale, (tr, v) => tr.localScale = v, Vector3.one * endValue, isRelative);
	}

	public GoTweenConfig localRotation(Quaternion endValue, bool isRelative) {
		properties.Add(o => {
			Transform tr = (Transform)o;
			Quaternion from = tr.localRotation;
			Quaternion to = isRelative ? from * endValue : endValue;
			return t => tr.localRotation = nlerp(from, to, t);
		});
		return this;
	}

	// The target is a GameObject; the colour of its renderer's material is tweened.
	public GoTweenConfig materialColor(Color endValue, string propertyName) {
		properties.Add(o => {
			GameObject go = (GameObject)o;
			Color a = go.renderer.material.color, b = endValue;
			return t => go.renderer.material.color = t == 1f ? b : new Color(
				a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		});
		return this;
	}

	public GoTweenConfig setEaseType(GoEaseType easeType) {
		this.easeType = easeType;
		return this;
	}

	public GoTweenConfig onComplete(System.Action<GoTween> onComplete) {
		complete = onComplete;
		return this;
	}

	GoTweenConfig vector(System.Func<Transform, Vector3> get, System.Action<Transform, Vector3> set, Vector3 endValue, bool isRelative) {
		properties.Add(o => {
			Transform tr = (Transform)o;
			Vector3 from = get(tr);
			Vector3 to = isRelative ? from + endValue : endValue;
			return t => set(tr, t == 1f ? to : from + (to - from) * t);
		});
		return this;
	}

	// Normalised lerp along the shorter way.
	static Quaternion nlerp(Quaternion a, Quaternion b, float t) {
		if(t == 1f) return b;
		float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0f ? -1f : 1f;
		float x = a.x + (b.x * sign - a.x) * t, y = a.y + (b.y * sign - a.y) * t;
		float z = a.z + (b.z * sign - a.z) * t, w = a.w + (b.w * sign - a.w) * t;
		float len = (float)System.Math.Sqrt(x * x + y * y + z * z + w * w);
		return len < 1e-6f ? b : new Quaternion(x / len, y / len, z / len, w / len);
	}
}

// Runs its tweens each from its own time after play(). A chain places them one after another.
public abstract class GoTweenCollection : GoTweenBase
{
	List<float> times = new List<float>();
	List<GoTween> tweens = new List<GoTween>();
	List<int> states = new List<int>();	// 0 waiting, 1 running, 2 over
	float elapsed;
	bool isDestroyed;
	// A chain starts each tween only once the one before it is over.
	protected bool isSequential;

	// The tween leaves its own play and waits for the collection.
	protected void add(float time, GoTween tween) {
		Go.remove(tween);
		times.Add(time);
		tweens.Add(tween);
		states.Add(0);
	}

	public void play() {
		if(isDestroyed) return;
		Go.add(this);
		update(0f);
	}

	// Stops the tweens where they are, with no onComplete.
	public void destroy() {
		isDestroyed = true;
		Go.remove(this);
	}

	internal override bool update(float dt) {
		elapsed += dt;
		bool over = true;
		for(int i = 0; i < tweens.Count && !isDestroyed; i++) {
			if(states[i] == 0 && elapsed >= times[i] && (!isSequential || i == 0 || states[i - 1] == 2)) {
				tweens[i].begin();
				states[i] = 1;
			}
			if(states[i] == 1) {
				states[i] = tweens[i].seek(elapsed - times[i]) ? 2 : 1;
			}
			if(states[i] != 2) over = false;
		}
		return over || isDestroyed;
	}
}

public class GoTweenFlow : GoTweenCollection
{
	public GoTweenFlow insert(float time, GoTween tween) {
		add(time, tween);
		return this;
	}
}

public class GoTweenChain : GoTweenCollection
{
	float total;

	public GoTweenChain() {
		isSequential = true;
	}

	public GoTweenChain append(GoTween tween) {
		add(total, tween);
		total += tween.duration;
		return this;
	}
}
