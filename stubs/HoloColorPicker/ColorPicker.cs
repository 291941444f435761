// Stand-in for the HoloColorPicker Java library (com.pelvelia.holocolorpicker): the colour wheel.
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Listener = Com.Pelvelia.Holocolorpicker.ColorPicker.IOnColorChangedListener;

namespace StandIn.HoloColorPicker
{
	[Register ("com/pelvelia/holocolorpicker/ColorPicker")]
	public class ColorPicker : JavaView
	{
		static readonly int[] hues = { -65536, -65281, -16776961, -16711681, -16711936, -256, -65536 };

		internal float[] hsv = { 0, 1, 1, 255 };
		int color = -65536, old_center_color;
		bool tracking;
		Listener listener;

		public ColorPicker (Context context) : this (context, null)
		{
		}

		public ColorPicker (Context context, IAttributeSet attrs) : this (context, attrs, 0)
		{
		}

		/// <summary>
		/// Ignores the context, attribute set and style, unlike the library's view, which reads its
		/// wheel sizes from the attributes.
		/// </summary>
		public ColorPicker (Context context, IAttributeSet attrs, int defStyle)
		{
		}

		public int getColor ()
		{
			return color;
		}

		public void setColor (int color)
		{
			Set (color);
			setNewCenterColor (color);
		}

		void Set (int color)
		{
			float[] n = ToHsv (color);
			if (n [1] > 0)
				hsv [0] = n [0];
			hsv [1] = n [1];
			hsv [2] = n [2];
			hsv [3] = (color >> 24) & 0xFF;
		}

		public int getOldCenterColor ()
		{
			return old_center_color;
		}

		public void setOldCenterColor (int color)
		{
			old_center_color = color;
			invalidate ();
		}

		public void setNewCenterColor (int color)
		{
			if (old_center_color == 0)
				old_center_color = color;
			if (color != this.color) {
				this.color = color;
				if (listener != null)
					listener.OnColorChanged (color);
			}
			invalidate ();
		}

		public Listener getOnColorChangedListener ()
		{
			return listener;
		}

		public void setOnColorChangedListener (Listener listener)
		{
			this.listener = listener;
		}

		public void addOpacityBar (OpacityBar bar)
		{
			Attach (bar);
		}

		public void addSVBar (SVBar bar)
		{
			Attach (bar);
		}

		public void addSaturationBar (SaturationBar bar)
		{
			Attach (bar);
		}

		public void addValueBar (ValueBar bar)
		{
			Attach (bar);
		}

		public void changeOpacityBarColor (int color)
		{
			Keep (color, 3);
		}

		public void changeSaturationBarColor (int color)
		{
			Keep (color, 1);
		}

		public void changeValueBarColor (int color)
		{
			Keep (color, 2);
		}

		void Attach (Bar bar)
		{
			bar.picker = this;
			bar.hsv = hsv;
			bar.invalidate ();
		}

		void Keep (int color, int i)
		{
			float kept = hsv [i];
			Set (color);
			hsv [i] = kept;
			Changed ();
		}

		internal void Changed ()
		{
			setNewCenterColor (Argb (hsv [3], hsv [0], hsv [1], hsv [2]));
		}

		public override void onMeasure (int widthMeasureSpec, int heightMeasureSpec)
		{
			int size = Math.Min (View.ResolveSize (284, widthMeasureSpec), View.ResolveSize (284, heightMeasureSpec));
			setMeasuredDimension (size, size);
		}

		public override void onDraw (Canvas canvas)
		{
			float cx = getWidth () / 2f, cy = getHeight () / 2f, r = Math.Min (cx, cy) - 18, cr = r * 54 / 124;
			var paint = new Paint (PaintFlags.AntiAlias);
			paint.SetStyle (Paint.Style.Stroke);
			paint.StrokeWidth = 8;
			paint.SetShader (new SweepGradient (cx, cy, hues, null));
			canvas.DrawCircle (cx, cy, r, paint);
			paint.SetShader (null);
			paint.SetStyle (Paint.Style.Fill);
			paint.Color = new Color (color);
			canvas.DrawCircle (cx, cy, cr, paint);
			paint.Color = new Color (old_center_color);
			canvas.DrawArc (new RectF (cx - cr, cy - cr, cx + cr, cy + cr), 90, 180, true, paint);
			double angle = -hsv [0] * Math.PI / 180;
			DrawPointer (canvas, cx + r * (float) Math.Cos (angle), cy + r * (float) Math.Sin (angle), Argb (255, hsv [0], 1, 1));
		}

		public override bool onTouchEvent (MotionEvent e)
		{
			float dx = e.GetX () - getWidth () / 2f, dy = e.GetY () - getHeight () / 2f;
			float d = (float) Math.Sqrt (dx * dx + dy * dy), r = Math.Min (getWidth (), getHeight ()) / 2f - 18;
			if (e.Action == MotionEventActions.Down)
				tracking = d > r * 54 / 124 && d <= r + 18;
			if (!tracking)
				return false;
			if (e.Action == MotionEventActions.Up) {
				tracking = false;
				return true;
			}
			hsv [0] = (float) (360 - Math.Atan2 (dy, dx) * 180 / Math.PI) % 360;
			hsv [1] = hsv [2] = 1;
			Changed ();
			return true;
		}
	}
}
