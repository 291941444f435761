// Stand-in for the HoloColorPicker Java library (com.pelvelia.holocolorpicker): the opacity bar.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace StandIn.HoloColorPicker
{
	[Register ("com/pelvelia/holocolorpicker/OpacityBar")]
	public class OpacityBar : Bar
	{
		public OpacityBar (Context context) : this (context, null)
		{
		}

		public OpacityBar (Context context, IAttributeSet attrs) : this (context, attrs, 0)
		{
		}

		/// <summary>
		/// Ignores attrs and defStyle, from which the library's bars read their dimensions.
		/// </summary>
		public OpacityBar (Context context, IAttributeSet attrs, int defStyle)
		{
		}

		public int getOpacity ()
		{
			return (int) hsv [3];
		}

		public void setOpacity (int opacity)
		{
			hsv [3] = opacity;
			if (picker != null)
				picker.Changed ();
			invalidate ();
		}

		protected override float Position {
			get { return hsv [3] / 255; }
		}

		protected override int[] Colors {
			get { return new[] { Argb (0, hsv [0], hsv [1], hsv [2]), Argb (255, hsv [0], hsv [1], hsv [2]) }; }
		}

		protected override void Pick (float position)
		{
			hsv [3] = (float) Math.Round (position * 255);
		}
	}
}
