/*
 * A scroll view that takes over a gesture only once it moves mostly vertically by more than the
 * touch slop. Smaller or mainly horizontal moves stay with the child views.
 */
using System;
using Android.Content;
using Android.Widget;
using Android.Util;
using Android.Views;

namespace DreamClock.Widgets
{
	public class VerticalLockingScrollView : ScrollView
	{
		int touch_slop;
		int x_touch_start, y_touch_start;

		public VerticalLockingScrollView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			touch_slop = ViewConfiguration.Get (context).ScaledTouchSlop;
		}

		public override bool OnInterceptTouchEvent (MotionEvent ev)
		{
			if (ev.ActionMasked == MotionEventActions.Down) {
				// The start point is recorded and Down still goes to the base class, so the scroll
				// view keeps tracking the gesture.
				x_touch_start = (int)ev.GetX ();
				y_touch_start = (int)ev.GetY ();
			} else if (ev.ActionMasked == MotionEventActions.Move) {
				float xDiff = Math.Abs (x_touch_start - ev.GetX ());
				float yDiff = Math.Abs (y_touch_start - ev.GetY ());

				// For example, with a slop of 16, a move of 5 across and 20 down is intercepted,
				// while 30 across and 20 down is left to the children. Move events return here
				// without calling the base class.
				return yDiff > touch_slop && yDiff > xDiff;
			}

			return base.OnInterceptTouchEvent (ev);
		}
	}
}
