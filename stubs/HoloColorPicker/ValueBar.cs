// Stand-in for the HoloColorPicker Java library (com.pelvelia.holocolorpicker): the value bar.
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace StandIn.HoloColorPicker
{
	[Register ("com/pelvelia/holocolorpicker/ValueBar")]
	public class ValueBar : Bar
	{
		public ValueBar (Context context) : this (context, null)
		{
		}

		public ValueBar (Context context, IAttributeSet attrs) : this (context, attrs, 0)
		{
		}

		/// <summary>
		/// Ignores attrs and defStyle, from which the library's bars read their dimensions.
		/// </summary>
		public ValueBar (Context context, IAttributeSet attrs, int defStyle)
		{
		}

		protected override float Position {
			get { return 1 - hsv [2]; }
		}

		protected override int[] Colors {
			get { return new[] { Argb (255, hsv [0], hsv [1], 1), Argb (255, hsv [0], hsv [1], 0) }; }
		}

		protected override void Pick (float position)
		{
			hsv [2] = 1 - position;
		}
	}
}
