// Stand-in for the DOTween plugin: tweens of floats, vectors and colours, sequences, eases and
// loops, moved by Time.deltaTime from a component that DOTween makes for itself.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public enum Ease
	{
		Linear,
		InSine,
		OutQuad,
	}

	public enum LoopType
	{
		Restart,
		Yoyo,
	}

	public class Tween
	{
		internal float duration;
		internal Action begin;
		internal Action<float> apply;
		Action onComplete;
		/// <summary>
		/// New tweens ease Linear by default in this stub, unlike DOTween, whose default ease is
		/// OutQuad.
		/// </summary>
		Ease ease = Ease.Linear;
		int loops = 1;
		LoopType loopType;
		float elapsed;
		bool begun, done;

		internal bool IsFinite
		{
			get { return loops >= 0; }
		}

		internal virtual float Length
		{
			get { return duration * loops; }
		}

		public Tween OnComplete(Action action)
		{
			onComplete = action;
			return this;
		}

		public Tween SetEase(Ease newEase)
		{
			ease = newEase;
			return this;
		}

		/// <summary>
		/// -1 loops for ever.
		/// </summary>
		public Tween SetLoops(int count, LoopType type)
		{
			loops = count;
			loopType = type;
			return this;
		}

		internal bool Step(float deltaTime)
		{
			elapsed += deltaTime;
			return Seek(elapsed);
		}

		/// <summary>
		/// Puts the tween at the given time from its start; the start value is read the first time.
		/// Returns true once it has ended, after running OnComplete.
		/// </summary>
		internal bool Seek(float time)
		{
			if (!begun)
			{
				begun = true;
				if (begin != null)
					begin();
			}
			if (done)
				return true;
			if (IsFinite && time >= Length)
			{
				done = true;
				Finish();
				if (onComplete != null)
					onComplete();
				return true;
			}
			Move(time);
			return false;
		}

		protected virtual void Finish()
		{
			apply(Eased(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0f : 1f));
		}

		protected virtual void Move(float time)
		{
			int loop = (int)(time / duration);
			float f = (time - loop * duration) / duration;
			apply(Eased(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - f : f));
		}

		float Eased(float f)
		{
			switch (ease)
			{
				case Ease.InSine:
					return 1f - Mathf.Cos(f * Mathf.PI / 2f);
				case Ease.OutQuad:
					return f * (2f - f);
				default:
					return f;
			}
		}
	}

	/// <summary>
	/// Runs its tweens, intervals and callbacks one after another.
	/// </summary>
	public class Sequence : Tween
	{
		readonly List<Tween> tweens = new List<Tween>();
		readonly List<float> intervals = new List<float>();
		readonly List<Action> callbacks = new List<Action>();
		int index;
		float itemStart;

		/// <summary>
		/// Loops set on a Sequence are not counted here, and its Move never goes back to the first
		/// item, so a looping Sequence plays its items once in this stub, where DOTween repeats the
		/// whole sequence.
		/// </summary>
		internal override float Length
		{
			get
			{
				float length = 0f;
				for (int i = 0; i < tweens.Count; i++)
					length += tweens[i] != null ? tweens[i].Length : intervals[i];
				return length;
			}
		}

		void Add(Tween tween, float interval, Action callback)
		{
			tweens.Add(tween);
			intervals.Add(interval);
			callbacks.Add(callback);
		}

		public Sequence Append(Tween tween)
		{
			DOTween.Driver.tweens.Remove(tween);
			Add(tween, 0f, null);
			return this;
		}

		public Sequence AppendInterval(float interval)
		{
			Add(null, interval, null);
			return this;
		}

		public Sequence AppendCallback(Action callback)
		{
			Add(null, 0f, callback);
			return this;
		}

		protected override void Finish()
		{
			Move(float.MaxValue);
		}

		protected override void Move(float time)
		{
			while (index < tweens.Count)
			{
				if (callbacks[index] != null)
				{
					callbacks[index]();
					index++;
					continue;
				}
				float end = itemStart + (tweens[index] != null ? tweens[index].Length : intervals[index]);
				if (tweens[index] != null)
					tweens[index].Seek(Math.Min(time, end) - itemStart);
				if (time < end)
					return;
				itemStart = end;
				index++;
			}
		}
	}

	public class DOTweenDriver : MonoBehaviour
	{
		internal readonly List<Tween> tweens = new List<Tween>();

		void Update()
		{
			foreach (Tween tween in tweens.ToArray())
				if (tween.Step(Time.deltaTime))
					tweens.Remove(tween);
		}
	}

	public static class DOTween
	{
		static DOTweenDriver driver;

		internal static DOTweenDriver Driver
		{
			get
			{
				if (driver == null)
				{
					GameObject go = new GameObject("[DOTween]");
					UnityEngine.Object.DontDestroyOnLoad(go);
					driver = go.AddComponent<DOTweenDriver>();
				}
				return driver;
			}
		}

		internal static T Play<T>(T tween) where T : Tween
		{
			Driver.tweens.Add(tween);
			return tween;
		}

		static Tween To<T>(Func<T> getter, Action<T> setter, float duration, Func<T, float, T> at)
		{
			T start = default(T);
			return Play(new Tween { duration = duration, begin = () => start = getter(), apply = f => setter(at(start, f)) });
		}

		public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration)
		{
			return To(getter, setter, duration, (s, f) => s + (endValue - s) * f);
		}

		public static Tween To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
		{
			return To(getter, setter, duration, (s, f) => s + (endValue - s) * f);
		}

		public static Tween To(Func<Color> getter, Action<Color> setter, Color endValue, float duration)
		{
			return To(getter, setter, duration, (s, f) => new Color(s.r + (endValue.r - s.r) * f, s.g + (endValue.g - s.g) * f, s.b + (endValue.b - s.b) * f, s.a + (endValue.a - s.a) * f));
		}

		public static Sequence Sequence()
		{
			return Play(new Sequence());
		}

		/// <summary>
		/// Takes every finite tween and sequence to its end at once, running their callbacks in
		/// order; tweens that loop for ever are left alone.
		/// </summary>
		public static void CompleteAll()
		{
			foreach (Tween tween in Driver.tweens.ToArray())
				if (tween.IsFinite)
				{
					tween.Seek(float.MaxValue);
					Driver.tweens.Remove(tween);
				}
		}
	}

	public static class ShortcutExtensions
	{
		public static Tween DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration);
		}

		/// <summary>
		/// Shakes the scale by punch, vibrato times, fading out and ending at the starting scale;
		/// elasticity is not modelled.
		/// </summary>
		public static Tween DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
		{
			Vector3 start = Vector3.zero;
			return DOTween.Play(new Tween { duration = duration, begin = () => start = target.localScale, apply = f => target.localScale = start + punch * (Mathf.Sin(f * Mathf.PI * vibrato) * (1f - f)) });
		}
	}
}
