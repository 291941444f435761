// Stand-in for the Android platform (Mono.Android): the main looper, Handler and SystemClock.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace Android.OS
{
	public sealed class Looper
	{
		/// <summary>
		/// Nothing dispatches on its own: posted actions run only when RunPending or RunFor is
		/// called. Android's main looper runs them continuously on the UI thread.
		/// </summary>
		static readonly Looper main = new Looper ();
		readonly SortedList<(long, long), Action> queue = new SortedList<(long, long), Action> ();
		long seq;
		public static Looper MainLooper => main;

		internal void Post (Action action, long delayMillis)
		{
			lock (queue) {
				queue.Add ((SystemClock.UptimeMillis () + System.Math.Max (0, delayMillis), ++seq), action);
				Monitor.PulseAll (queue);
			}
		}

		Action Next (long now, out long wait)
		{
			lock (queue) {
				wait = long.MaxValue;
				if (queue.Count == 0)
					return null;
				var key = queue.Keys [0];
				if (key.Item1 > now) {
					wait = key.Item1 - now;
					return null;
				}
				var action = queue.Values [0];
				queue.RemoveAt (0);
				return action;
			}
		}

		internal bool Remove (Action action)
		{
			lock (queue) {
				var keys = queue.Where (e => e.Value.Equals (action)).Select (e => e.Key).ToList ();
				keys.ForEach (k => queue.Remove (k));
				return keys.Count > 0;
			}
		}

		internal void Clear ()
		{
			lock (queue)
				queue.Clear ();
		}

		internal void RunPending ()
		{
			long wait;
			for (Action a; (a = Next (SystemClock.UptimeMillis (), out wait)) != null;)
				a ();
		}

		internal void RunFor (int millis)
		{
			long end = SystemClock.UptimeMillis () + millis;
			while (true) {
				long now = SystemClock.UptimeMillis (), wait;
				var a = Next (now, out wait);
				if (a != null) {
					a ();
					continue;
				}
				if (now >= end)
					return;
				lock (queue)
					Monitor.Wait (queue, (int)System.Math.Min (wait, end - now));
			}
		}
	}

	public class Handler : Java.Lang.Object
	{
		Looper looper;
		public Handler () : this (Looper.MainLooper) { }
		public Handler (Looper looper) => this.looper = looper;
		public bool Post (Action action) => PostDelayed (action, 0);

		public bool PostDelayed (Action action, long delayMillis)
		{
			looper.Post (action, delayMillis);
			return true;
		}
	}

	public static class SystemClock
	{
		static readonly Stopwatch clock = Stopwatch.StartNew ();
		public static long UptimeMillis () => clock.ElapsedMilliseconds;
		public static long ElapsedRealtime () => clock.ElapsedMilliseconds;
	}
}
