// Stand-in for the HoloColorPicker Java library (com.pelvelia.holocolorpicker): android.view.View as its views extend it, and the base of its bars.
using System;
using Android.Graphics;
using Android.Views;

namespace StandIn.HoloColorPicker
{
	public abstract class JavaView
	{
		int measured_width, measured_height, width, height;

		public abstract void onMeasure (int widthMeasureSpec, int heightMeasureSpec);

		public abstract void onDraw (Canvas canvas);

		public abstract bool onTouchEvent (MotionEvent e);

		public virtual void onSizeChanged (int w, int h, int oldw, int oldh)
		{
			width = w;
			height = h;
		}

		protected void setMeasuredDimension (int w, int h)
		{
			measured_width = w;
			measured_height = h;
		}

		public int getMeasuredWidth ()
		{
			return measured_width;
		}

		public int getMeasuredHeight ()
		{
			return measured_height;
		}

		/// <summary>
		/// Width and height change only through onSizeChanged here, so they stay 0 until it is
		/// called, whereas Android sets them at layout and its own onSizeChanged does nothing.
		/// </summary>
		public int getWidth ()
		{
			return width;
		}

		public int getHeight ()
		{
			return height;
		}

		// The stand-in view draws its Java side afresh on each draw.
		public void invalidate ()
		{
		}

		protected static float[] ToHsv (int color)
		{
			float r = ((color >> 16) & 0xFF) / 255f, g = ((color >> 8) & 0xFF) / 255f, b = (color & 0xFF) / 255f;
			float max = Math.Max (r, Math.Max (g, b)), d = max - Math.Min (r, Math.Min (g, b));
			float h = d == 0 ? 0 : max == r ? (g - b) / d : max == g ? 2 + (b - r) / d : 4 + (r - g) / d;
			return new float[] { (h * 60 + 360) % 360, max == 0 ? 0 : d / max, max };
		}

		protected static int Argb (float a, float h, float s, float v)
		{
			float c = v * s, x = c * (1 - Math.Abs (h / 60 % 2 - 1)), m = v - c;
			float[] rgb;
			switch ((int) (h / 60) % 6) {
			case 0: rgb = new[] { c, x, 0 }; break;
			case 1: rgb = new[] { x, c, 0 }; break;
			case 2: rgb = new[] { 0, c, x }; break;
			case 3: rgb = new[] { 0, x, c }; break;
			case 4: rgb = new[] { x, 0, c }; break;
			default: rgb = new[] { c, 0, x }; break;
			}
			int color = (int) a << 24;
			for (int i = 0; i < 3; i++)
				color |= (int) Math.Round ((rgb [i] + m) * 255) << (16 - 8 * i);
			return color;
		}

		protected static void DrawPointer (Canvas canvas, float x, float y, int color)
		{
			var paint = new Paint (PaintFlags.AntiAlias);
			paint.Color = new Color (0x50000000);
			canvas.DrawCircle (x, y, 18, paint);
			paint.Color = new Color (color);
			canvas.DrawCircle (x, y, 14, paint);
		}
	}

	public abstract class Bar : JavaView
	{
		internal ColorPicker picker;
		internal float[] hsv = { 0, 1, 1, 255 };

		protected abstract float Position { get; }

		protected abstract int[] Colors { get; }

		protected abstract void Pick (float position);

		public override void onMeasure (int widthMeasureSpec, int heightMeasureSpec)
		{
			setMeasuredDimension (View.ResolveSize (276, widthMeasureSpec), 36);
		}

		public override void onDraw (Canvas canvas)
		{
			float x0 = 18, x1 = getWidth () - 18, y = getHeight () / 2f;
			var paint = new Paint (PaintFlags.AntiAlias);
			paint.SetShader (new LinearGradient (x0, 0, x1, 0, Colors, null, Shader.TileMode.Clamp));
			canvas.DrawRect (x0, y - 2, x1, y + 2, paint);
			DrawPointer (canvas, x0 + Position * (x1 - x0), y, Argb (255, hsv [0], hsv [1], hsv [2]));
		}

		public override bool onTouchEvent (MotionEvent e)
		{
			if (e.Action == MotionEventActions.Down || e.Action == MotionEventActions.Move) {
				Pick (Math.Clamp ((e.GetX () - 18) / (getWidth () - 36), 0f, 1f));
				if (picker != null)
					picker.Changed ();
				invalidate ();
			}
			return true;
		}
	}
}
