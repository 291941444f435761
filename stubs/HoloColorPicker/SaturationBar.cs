// Stand-in for the HoloColorPicker Java library (com.pelvelia.holocolorpicker): the saturation bar.
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace StandIn.HoloColorPicker
{
	[Register ("com/pelvelia/holocolorpicker/SaturationBar")]
	public class SaturationBar : Bar
	{
		public SaturationBar (Context context) : this (context, null)
		{
		}

		public SaturationBar (Context context, IAttributeSet attrs) : this (context, attrs, 0)
		{
		}

		/// <summary>
		/// Ignores attrs and defStyle, from which the library's bars read their dimensions.
		/// </summary>
		public SaturationBar (Context context, IAttributeSet attrs, int defStyle)
		{
		}

		protected override float Position {
			get { return hsv [1]; }
		}

		protected override int[] Colors {
			get { return new[] { Argb (255, hsv [0], 0, hsv [2]), Argb (255, hsv [0], 1, hsv [2]) }; }
		}

		protected override void Pick (float position)
		{
			hsv [1] = position;
		}
	}
}
