// A working replacement for the HOTween tween library, written from the scripts' calls only.
// HOTween.To moves a named public property or field of a target (Vector3, Vector2, float, or the
// Euler angles of a Quaternion) from its value at the call to the end value along an ease, in game
// time, with loops (restart or yoyo), and calls OnComplete once at the end.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Core;

namespace Holoville.HOTween.Core
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}

namespace Holoville.HOTween
{
	public enum EaseType { Linear, EaseInCirc, EaseOutCirc, EaseInOutCubic, EaseOutBack, EaseOutQuart }

	public enum LoopType { Restart, Yoyo }

	public class TweenParms
	{
		internal class PropParm {
			public string name;
			public object value;
			public bool relative;
		}

		internal List<PropParm> props = new List<PropParm>();
		internal EaseType ease = EaseType.Linear;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal TweenDelegate.TweenCallback onComplete;

		public TweenParms Prop(string name, object value) {
			return Prop(name, value, false);
		}

		public TweenParms Prop(string name, object value, bool relative) {
			props.RemoveAll(p => p.name == name);
			props.Add(new PropParm { name = name, value = value, relative = relative });
			return this;
		}

		public TweenParms Ease(EaseType ease) {
			this.ease = ease;
			return this;
		}

		public TweenParms Loops(int loops, LoopType loopType) {
			// Loop counts below one become a single play, unlike HOTween, where Loops(-1) makes a
			// tween repeat forever; a script asking for endless loops here gets one pass and then
			// its OnComplete.
			this.loops = loops < 1 ? 1 : loops;
			this.loopType = loopType;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback callback) {
			onComplete = callback;
			return this;
		}
	}

	public class Tweener
	{
		// One tweened member: its start and end as plain numbers, and how to write them back.
		internal class Track {
			public float[] start, end;
			public Action<float[]> set;
		}

		internal object target;
		internal float duration;
		internal EaseType ease;
		internal int loops;
		internal LoopType loopType;
		internal TweenDelegate.TweenCallback onComplete;
		internal List<Track> tracks = new List<Track>();
		internal float elapsed;
		internal bool killed;

		public void Kill() {
			killed = true;
		}

		// Moves the tweened members to the place for the time elapsed; true when finished.
		internal bool Step(float dt) {
			elapsed += dt;
			float total = duration * loops;
			bool done = elapsed >= total;
			float frac;
			int cycle;
			if (done || duration <= 0) {
				done = true;
				cycle = loops - 1;
				frac = 1;
			} else {
				cycle = (int)(elapsed / duration);
				frac = (elapsed - cycle * duration) / duration;
			}
			if (loopType == LoopType.Yoyo && cycle % 2 == 1) {
				frac = 1 - frac;
			}
			float e = HOTween.Ease(ease, frac);
			foreach (Track t in tracks) {
				if (frac >= 1) {
					t.set((float[])t.end.Clone());
				} else if (frac <= 0) {
					t.set((float[])t.start.Clone());
				} else {
					float[] v = new float[t.start.Length];
					for (int i = 0; i < v.Length; i++) {
						v[i] = t.start[i] + (t.end[i] - t.start[i]) * e;
					}
					t.set(v);
				}
			}
			return done;
		}
	}

	public static class HOTween
	{
		static List<Tweener> tweens = new List<Tweener>();
		static bool hooked;

		public static Tweener To(object target, float duration, TweenParms p) {
			if (!hooked) {
				Engine.Tweens += Update;
				hooked = true;
			}
			Tweener tw = new Tweener();
			tw.target = target;
			tw.duration = duration;
			tw.ease = p.ease;
			tw.loops = p.loops;
			tw.loopType = p.loopType;
			tw.onComplete = p.onComplete;
			foreach (TweenParms.PropParm prop in p.props) {
				Tweener.Track t = MakeTrack(target, prop);
				if (t != null) {
					tw.tracks.Add(t);
				}
			}
			tweens.Add(tw);
			return tw;
		}

		static void Update() {
			foreach (Tweener tw in tweens.ToArray()) {
				if (tw.killed || Gone(tw.target)) {
					tweens.Remove(tw);
					continue;
				}
				if (tw.Step(Time.deltaTime)) {
					tweens.Remove(tw);
					if (tw.onComplete != null) {
						tw.onComplete();
					}
				}
			}
		}

		static bool Gone(object target) {
			UnityEngine.Object o = target as UnityEngine.Object;
			return target == null || (o is not null && o == null);
		}

		internal static float Ease(EaseType ease, float t) {
			if (t <= 0) return 0;
			if (t >= 1) return 1;
			switch (ease) {
			case EaseType.EaseInCirc:
				return 1 - (float)Math.Sqrt(1 - t * t);
			case EaseType.EaseOutCirc:
				return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
			case EaseType.EaseInOutCubic:
				if (t < 0.5f) return 4 * t * t * t;
				float u = 2 - 2 * t;
				return 1 - u * u * u / 2;
			case EaseType.EaseOutBack:
				float s = 1.70158f;
				float w = t - 1;
				return 1 + (s + 1) * w * w * w + s * w * w;
			case EaseType.EaseOutQuart:
				float q = 1 - t;
				return 1 - q * q * q * q;
			default:
				return t;
			}
		}

		// Finds the public property or field by name and reads its value now, as the start.
		static Tweener.Track MakeTrack(object target, TweenParms.PropParm prop) {
			Func<object> get = null;
			Action<object> put = null;
			for (Type type = target.GetType(); type != null && get == null; type = type.BaseType) {
				BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
				PropertyInfo pi = type.GetProperty(prop.name, flags);
				FieldInfo fi = type.GetField(prop.name, flags);
				if (pi != null && pi.CanRead && pi.CanWrite) {
					get = () => pi.GetValue(target);
					put = v => pi.SetValue(target, v);
				} else if (fi != null) {
					get = () => fi.GetValue(target);
					put = v => fi.SetValue(target, v);
				}
			}
			if (get == null) {
				Engine.Say("HOTween: " + target.GetType().Name + " has no property " + prop.name);
				return null;
			}
			object now = get();
			Tweener.Track t = new Tweener.Track();
			if (now is Quaternion) {
				t.start = ToArray(((Quaternion)now).eulerAngles);
				t.set = a => put(Quaternion.Euler(new Vector3(a[0], a[1], a[2])));
			} else if (now is Vector3) {
				t.start = ToArray(now);
				t.set = a => put(new Vector3(a[0], a[1], a[2]));
			} else if (now is Vector2) {
				t.start = ToArray(now);
				t.set = a => put(new Vector2(a[0], a[1]));
			} else {
				t.start = ToArray(now);
				t.set = a => put(a[0]);
			}
			float[] v = ToArray(prop.value);
			t.end = new float[t.start.Length];
			for (int i = 0; i < t.end.Length; i++) {
				float given = i < v.Length ? v[i] : (prop.relative ? 0 : t.start[i]);
				t.end[i] = prop.relative ? t.start[i] + given : given;
			}
			return t;
		}

		static float[] ToArray(object value) {
			if (value is Vector3) {
				Vector3 v = (Vector3)value;
				return new float[] { v.x, v.y, v.z };
			}
			if (value is Vector2) {
				Vector2 v = (Vector2)value;
				return new float[] { v.x, v.y };
			}
			// Any value that is not a Vector3 or Vector2 is read as one float, so a Color end
			// value or current value fails in Convert.ToSingle. HOTween itself tweens colours and
			// other types through its plug-ins.
			return new float[] { Convert.ToSingle(value) };
		}
	}
}
