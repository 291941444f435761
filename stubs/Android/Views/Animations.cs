// Stand-in for the Android platform (Mono.Android): touch events, ViewConfiguration and animations (stepped to their end by the looper).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views.Animations;
using Java.Lang;

namespace Android.Views
{
	public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3, Mask = 255 }

	public enum MetaKeyStates { }

	public sealed class MotionEvent : Java.Lang.Object
	{
		float x, y;

		public MotionEventActions Action { get; set; }
		public MotionEventActions ActionMasked => Action & MotionEventActions.Mask;
		public long DownTime { get; private set; }
		public long EventTime { get; private set; }

		public static MotionEvent Obtain (long downTime, long eventTime, MotionEventActions action, float x, float y, MetaKeyStates metaState)
			=> new MotionEvent { DownTime = downTime, EventTime = eventTime, Action = action, x = x, y = y };
		public float GetX () => x;
		public float GetY () => y;
		public void OffsetLocation (float deltaX, float deltaY) => (x, y) = (x + deltaX, y + deltaY);
	}

	public class ViewConfiguration : Java.Lang.Object
	{
		public static ViewConfiguration Get (Context context) => new ViewConfiguration ();
		/// <summary>
		/// The slop is a fixed 8 pixels. Android gives 8 dp scaled by the display density.
		/// </summary>
		public int ScaledTouchSlop => 8;
	}

	public class ViewPropertyAnimator : Java.Lang.Object
	{
		enum P { Alpha, TranslationX, TranslationY, X, Y }

		class Batch
		{
			public Dictionary<P, float> Values = new Dictionary<P, float> ();
			public IRunnable End;
			public bool Cancelled;
		}

		View view;
		long duration = 300, delay;
		Batch pending;
		IRunnable end_action;
		List<Batch> running = new List<Batch> ();
		internal ViewPropertyAnimator (View view) => this.view = view;
		internal bool Sliding => running.Any (b => !b.Cancelled && b.Values.Keys.Any (p => p != P.Alpha));

		void Set (P p, float v)
		{
			switch (p) {
			case P.Alpha: view.Alpha = v; break;
			case P.TranslationX: view.TranslationX = v; break;
			case P.TranslationY: view.TranslationY = v; break;
			case P.X: view.X = v; break;
			case P.Y: view.Y = v; break;
			}
		}

		ViewPropertyAnimator To (P p, float value)
		{
			foreach (var b in running.ToArray ()) {
				if (b.Values.Remove (p) && b.Values.Count == 0) {
					b.Cancelled = true;
					running.Remove (b);
				}
			}
			if (pending == null) {
				pending = new Batch ();
				Looper.MainLooper.Post (Start, 0);
			}
			pending.Values [p] = value;
			return this;
		}

		void Start ()
		{
			var b = pending;
			pending = null;
			if (b == null)
				return;
			b.End = end_action;
			end_action = null;
			running.Add (b);
			// No intermediate frames are drawn: after the delay plus duration every property jumps
			// to its final value, then the end action runs.
			Looper.MainLooper.Post (() => {
				if (b.Cancelled)
					return;
				running.Remove (b);
				foreach (var kv in b.Values)
					Set (kv.Key, kv.Value);
				if (b.End != null)
					b.End.Run ();
			}, delay + duration);
		}

		public ViewPropertyAnimator Alpha (float value) => To (P.Alpha, value);
		public ViewPropertyAnimator TranslationXBy (float value) => To (P.TranslationX, view.TranslationX + value);
		public ViewPropertyAnimator TranslationYBy (float value) => To (P.TranslationY, view.TranslationY + value);
		public ViewPropertyAnimator X (float value) => To (P.X, value);
		public ViewPropertyAnimator Y (float value) => To (P.Y, value);
		public ViewPropertyAnimator SetDuration (long duration) => Chain (this.duration = duration);
		public ViewPropertyAnimator SetStartDelay (long startDelay) => Chain (delay = startDelay);
		public ViewPropertyAnimator WithEndAction (IRunnable runnable) => Chain (end_action = runnable);
		ViewPropertyAnimator Chain (object _) => this;

		public void Cancel ()
		{
			foreach (var b in running)
				b.Cancelled = true;
			running.Clear ();
			pending = null;
			end_action = null;
		}
	}
}

namespace Android.Views.Animations
{
	public class Transformation : Java.Lang.Object
	{
	}

	public abstract class Animation : Java.Lang.Object
	{
		int run;

		public long Duration { get; set; }
		public long StartOffset { get; set; }

		protected virtual void ApplyTransformation (float interpolatedTime, Transformation t) { }

		internal void Start (View view)
		{
			int current = ++run;
			Looper.MainLooper.Post (() => {
				// ApplyTransformation runs only once, with time 1, after StartOffset plus
				// Duration. Android calls it on every frame with interpolated times.
				if (current == run)
					ApplyTransformation (1f, new Transformation ());
			}, StartOffset + Duration);
		}


	}
}

namespace Android.Animation
{
	public class LayoutTransition : Java.Lang.Object
	{
	}
}
