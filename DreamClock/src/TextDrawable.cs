/*
 * Draws one string, meant for an emoji, as bold, white, monospaced text that scales with the
 * drawable's width. Alpha and color filter changes go straight to the paint, so they apply from
 * the next draw on.
 */
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Content.Res;
using Android.Graphics.Drawables;

namespace DreamClock
{
	public class TextDrawable : Drawable
	{
		TextPaint paint;
		Resources resources;
		string emoji;

		public TextDrawable (Context context, string emoji)
		{
			this.emoji = emoji;
			resources = context.Resources;
			paint = new TextPaint ();
			paint.Color = Color.White;
			paint.AntiAlias = true;
			paint.FakeBoldText = true;
			paint.TextAlign = Paint.Align.Left;
			paint.SetTypeface (Typeface.Monospace);
			paint.SetStyle (Paint.Style.Fill);
			// Setting the density keeps the text measurement matched to the screen's scale.
			paint.Density = resources.DisplayMetrics.Density;
			paint.LinearText = true;
		}

		public override int Opacity {
			get {
				// Reports translucent, since only the glyph's pixels are painted and the rest of
				// the bounds stays clear.
				return (int) Format.Translucent;
			}
		}

		public override void Draw (Canvas canvas)
		{
			// The text size is 80% of the bounds width. The baseline is placed at that same
			// distance from the top, so the glyph sits inside a square from the canvas origin; for
			// example, a 100-pixel-wide bounds gives size 80 and baseline y = 80. Bounds.Left and
			// Bounds.Top are not added.
			paint.TextSize = Bounds.Width () * 0.8f;
			canvas.DrawText (emoji, 0, paint.TextSize, paint);
		}

		public override void SetAlpha (int alpha)
		{
			paint.Alpha = alpha;
		}

		public override void SetColorFilter (ColorFilter cf)
		{
			paint.SetColorFilter (cf);
		}
	}
}
