// Stand-in for the DOTween tween plug-in (DG.Tweening): a small working tween engine on the stand-in frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<T>();
	public delegate void DOSetter<T>(T x);
	public enum LoopType { Restart, Yoyo }
	/// <summary>
	/// This stub's LogBehaviour has only ErrorsOnly; DOTween also has Default and Verbose.
	/// </summary>
	public enum LogBehaviour { ErrorsOnly }

	public abstract class Tween
	{
		internal float duration, position, seqStart;
		internal int loops = 1;
		internal LoopType loopType;
		internal bool isRelative, active = true, started, complete;
		internal AnimationCurve curve;
		internal TweenCallback onComplete;
		internal object target;
		internal Sequence parent;

		internal abstract void Startup();
		internal abstract void Apply(float e);
		internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

		// Sets the values for pos (time since the start); true once pos is past the last loop.
		internal bool Render(float pos)
		{
			if (!started) { started = true; Startup(); }
			if (duration <= 0) { Apply(EaseAt(1)); return true; }
			bool end = loops >= 0 && pos >= duration * loops;
			int k; float t;
			if (end) { k = Math.Max(loops, 1) - 1; t = 1; }
			else { k = (int)Math.Floor(pos / duration); t = pos / duration - k; }
			if (loopType == LoopType.Yoyo && (k & 1) == 1) t = 1 - t;
			Apply(EaseAt(t));
			return end;
		}
		/// <summary>
		/// With no curve set, the ease here is linear; DOTween's own default ease is OutQuad.
		/// </summary>
		float EaseAt(float t) => curve != null ? curve.Evaluate(t) : t;

		internal void Update(float dt)
		{
			position += dt;
			if (DOTween.Step(this, () => Render(position))) Finish();
		}
		internal void Finish()
		{
			if (!active) return;
			complete = true; Stop();
			DOTween.Call(onComplete);
		}
		internal virtual void Stop() { active = false; }
	}

	public class Tweener : Tween
	{
		internal override void Startup() { }
		internal override void Apply(float e) { }
	}

	internal sealed class TweenerCore<T> : Tweener
	{
		internal DOGetter<T> getter; internal DOSetter<T> setter; internal T endValue, from, to;
		internal Func<T, T, float, T> lerp; internal Func<T, T, T> add;
		internal override void Startup() { from = getter(); to = isRelative ? add(from, endValue) : endValue; }
		internal override void Apply(float e) { setter(lerp(from, to, e)); }
	}

	public sealed class Sequence : Tween
	{
		internal readonly List<Tween> children = new List<Tween>();
		internal float lastStart;
		internal void Add(Tween t, float at)
		{
			if (t == null || t == this) return;
			DOTween.tweens.Remove(t);
			t.parent = this; t.seqStart = at;
			if (t.loops < 0) t.loops = 1;
			children.Add(t);
			duration = Math.Max(duration, t.seqStart + t.FullDuration);
		}
		internal override void Startup() { }
		internal override void Apply(float e)
		{
			float st = e * duration;
			foreach (var c in children.ToArray())
			{
				if (!c.active || (!c.started && st < c.seqStart)) continue;
				float lt = Math.Min(Math.Max(st - c.seqStart, 0), c.FullDuration);
				if (DOTween.Step(c, () => c.Render(lt)) && st - c.seqStart >= c.FullDuration && !c.complete)
				{ c.complete = true; DOTween.Call(c.onComplete); }
			}
		}
		internal override void Stop() { active = false; foreach (var c in children) c.Stop(); }
	}

	public static class DOTween
	{
		internal static readonly List<Tween> tweens = new List<Tween>();
		internal static bool useSafeMode = true;
		static readonly Func<float, float, float, float> LerpF = (a, b, t) => a + (b - a) * t;
		static readonly Func<Vector3, Vector3, float, Vector3> LerpV = (a, b, t) => a + (b - a) * t;
		static readonly Func<Color, Color, float, Color> LerpC = (a, b, t) => a + (b - a) * t;

		/// <summary>
		/// Only useSafeMode is kept here; recycleAllByDefault and logBehaviour are ignored, unlike
		/// DOTween, which applies them.
		/// </summary>
		public static void Init(bool recycleAllByDefault = false, bool useSafeMode = true, LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly)
		{ DOTween.useSafeMode = useSafeMode; }

		static Tweener Make<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
		{
			var t = new TweenerCore<T> { getter = getter, setter = setter, endValue = endValue, duration = duration, lerp = lerp, add = add };
			tweens.Add(t);
			return t;
		}
		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) => Make(getter, setter, endValue, duration, LerpF, (a, b) => a + b);
		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) => Make(getter, setter, endValue, duration, LerpV, (a, b) => a + b);
		public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) => Make(getter, setter, endValue, duration, LerpC, (a, b) => a + b);

		public static Sequence Sequence() { var s = new Sequence(); tweens.Add(s); return s; }

		/// <summary>
		/// Tweens here move only when ManualUpdate is called, and it drives every tween. In
		/// DOTween, tweens with the default update type advance by themselves each frame, and
		/// ManualUpdate drives only those set to manual update.
		/// </summary>
		public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
		{
			foreach (var t in tweens.ToArray())
				if (t.active && t.parent == null) t.Update(deltaTime);
			tweens.RemoveAll(t => !t.active || t.parent != null);
		}

		public static int KillAll(bool complete = false)
		{
			var all = tweens.ToArray();
			int n = 0;
			foreach (var t in all) if (t.active) { n++; t.Kill(complete); }
			tweens.Clear();
			return n;
		}

		// One step under safe mode: a destroyed target or a throwing getter/setter kills the tween (the latter with a warning).
		internal static bool Step(Tween t, Func<bool> step)
		{
			if (!useSafeMode) return step();
			if (t.target is UnityEngine.Object o && o == null) { t.Stop(); return false; }
			try { return step(); }
			catch (Exception e) { t.Stop(); Debug.LogWarning("DOTween: a tween's getter/setter threw and the tween was killed: " + e.GetType().Name + ": " + e.Message); return false; }
		}
		internal static void Call(TweenCallback cb)
		{
			if (cb == null) return;
			if (!useSafeMode) { cb(); return; }
			try { cb(); } catch (Exception e) { Debug.LogWarning("DOTween: a tween callback threw: " + e.GetType().Name + ": " + e.Message); }
		}
	}

	public static class ShortcutExtensions
	{
		static Vector3 Snap(Vector3 v, bool snap) => snap ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
		static float Snap(float v, bool snap) => snap ? (float)Math.Round(v) : v;

		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
			=> DOTween.To(() => t.position, x => t.position = Snap(x, snapping), endValue, duration).SetTarget(t);
		public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false)
			=> DOTween.To(() => t.position.x, x => { var p = t.position; p.x = Snap(x, snapping); t.position = p; }, endValue, duration).SetTarget(t);
		public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
			=> DOTween.To(() => t.position.y, x => { var p = t.position; p.y = Snap(x, snapping); t.position = p; }, endValue, duration).SetTarget(t);
		public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
			=> DOTween.To(() => t.localPosition.y, x => { var p = t.localPosition; p.y = Snap(x, snapping); t.localPosition = p; }, endValue, duration).SetTarget(t);
		public static Tweener DORotate(this Transform t, Vector3 endValue, float duration)
			=> DOTween.To(() => t.eulerAngles, x => t.eulerAngles = x, endValue, duration).SetTarget(t);
		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
			=> DOTween.To(() => t.localScale, x => t.localScale = x, endValue, duration).SetTarget(t);
		public static Tweener DOScaleY(this Transform t, float endValue, float duration)
			=> DOTween.To(() => t.localScale.y, x => { var s = t.localScale; s.y = x; t.localScale = s; }, endValue, duration).SetTarget(t);
		public static Tweener DOIntensity(this Light l, float endValue, float duration)
			=> DOTween.To(() => l.intensity, x => l.intensity = x, endValue, duration).SetTarget(l);
	}

	public static class ShortcutExtensions46
	{
		public static Tweener DOColor(this Graphic g, Color endValue, float duration)
			=> DOTween.To(() => g.color, x => g.color = x, endValue, duration).SetTarget(g);
	}

	public static class TweenSettingsExtensions
	{
		public static T SetRelative<T>(this T t) where T : Tween { if (t != null) t.isRelative = true; return t; }
		public static T SetLoops<T>(this T t, int loops) where T : Tween { if (t != null) t.loops = loops < 0 ? -1 : Math.Max(loops, 1); return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { if (t != null) t.loopType = loopType; return t.SetLoops(loops); }
		public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween { if (t != null) t.curve = animCurve; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
		public static T SetTarget<T>(this T t, object target) where T : Tween { if (t != null) t.target = target; return t; }

		public static Sequence Append(this Sequence s, Tween t) { s.lastStart = s.duration; s.Add(t, s.lastStart); return s; }
		public static Sequence Join(this Sequence s, Tween t) { s.Add(t, s.lastStart); return s; }
		public static Sequence Insert(this Sequence s, float atPosition, Tween t) { s.Add(t, atPosition); return s; }
	}

	public static class TweenExtensions
	{
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t == null || !t.active) return;
			if (complete)
			{
				DOTween.Step(t, () => t.Render(t.loops < 0 ? t.duration : t.FullDuration));
				t.Finish();
			}
			t.Stop();
		}
		public static float Duration(this Tween t, bool includeLoops = true)
			=> t == null ? 0 : !includeLoops ? t.duration : t.loops < 0 ? float.PositiveInfinity : t.duration * t.loops;
	}
}
