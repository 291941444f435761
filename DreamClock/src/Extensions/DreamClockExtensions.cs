/*
 * Moves a clock view to a random spot on the display, and passes a callback that runs when each
 * move ends, so callers can chain moves into an endless drift.
 */
using System;
using DreamClock.Widgets;
using Android.Content.Res;
using Android.Views;
using DreamClock.Util;

namespace DreamClock.Extensions
{
	public static class DreamClockExtensions
	{
		/// <summary>
		/// Picks a target so the clock stays fully on screen; for example, a 1080-pixel-wide
		/// display and a 400-pixel clock give an X from 0 to 679.
		/// </summary>
		public static void MoveClockToRandomPosition(this DreamClock.Widgets.DreamClock clock, Resources resources, Action endAction)
		{
			Random random = new Random ();
			int rand_x = 0;
			// If the clock is as wide as the display or wider, the X target stays 0 so Random.Next
			// never gets a zero or negative bound.
			if (resources.DisplayMetrics.WidthPixels - clock.Width > 0) {
				rand_x = random.Next (resources.DisplayMetrics.WidthPixels - clock.Width);
			}

			int rand_y = 0;
			if (resources.DisplayMetrics.HeightPixels - clock.Height > 0) {
				rand_y = random.Next (resources.DisplayMetrics.HeightPixels - clock.Height);
			}

			// A clock that has not been measured yet has no size to fit, so no animation runs; the
			// callback is instead posted after 100 ms, so a chained caller tries again once layout
			// is done.
			if (clock.Width == 0 || clock.Height == 0) {
				if (endAction != null) {
					clock.PostDelayed (endAction, 100);
				}
				return;
			}

			int duration = 10000; /* Milliseconds*/
			var animation = clock.Animate ().X (rand_x).Y (rand_y).SetDuration (duration);
			if (endAction != null) {
				// The end action runs only when the move finishes normally, not when it is
				// cancelled.
				animation.WithEndAction (new ActionRunnable (endAction));
			}
		}
	}
}
