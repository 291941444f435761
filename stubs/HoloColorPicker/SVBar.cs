// Stand-in for the HoloColorPicker Java library (com.pelvelia.holocolorpicker): the saturation/value bar (white, the hue, black).
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace StandIn.HoloColorPicker
{
	[Register ("com/pelvelia/holocolorpicker/SVBar")]
	public class SVBar : Bar
	{
		public SVBar (Context context) : this (context, null)
		{
		}

		public SVBar (Context context, IAttributeSet attrs) : this (context, attrs, 0)
		{
		}

		/// <summary>
		/// Ignores attrs and defStyle, from which the library's bars read their dimensions.
		/// </summary>
		public SVBar (Context context, IAttributeSet attrs, int defStyle)
		{
		}

		protected override float Position {
			get { return hsv [1] < hsv [2] ? hsv [1] / 2 : 1 - hsv [2] / 2; }
		}

		protected override int[] Colors {
			get { return new[] { -1, Argb (255, hsv [0], 1, 1), -16777216 }; }
		}

		protected override void Pick (float position)
		{
			hsv [1] = position < 0.5f ? position * 2 : 1;
			hsv [2] = position < 0.5f ? 1 : 2 - position * 2;
		}
	}
}
