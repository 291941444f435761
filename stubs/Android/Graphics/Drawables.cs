// Stand-in for the Android platform (Mono.Android): Android.Graphics.Drawables (bitmap, colour and XML shape drawables).
using System;
using System.Xml.Linq;
using Android.Content.Res;

namespace Android.Graphics.Drawables
{
	public abstract class Drawable : Java.Lang.Object
	{
		Rect bounds = new Rect ();

		public Rect Bounds {
			get => bounds;
			set => SetBounds (value.Left, value.Top, value.Right, value.Bottom);
		}

		public void SetBounds (int left, int top, int right, int bottom)
		{
			bounds.Set (left, top, right, bottom);
			OnBoundsChange (bounds);
		}

		protected virtual void OnBoundsChange (Rect bounds) { }
		public abstract void Draw (Canvas canvas);
		public abstract void SetAlpha (int alpha);
		public abstract void SetColorFilter (ColorFilter colorFilter);
		public abstract int Opacity { get; }

		public virtual void SetColorFilter (Color color, PorterDuff.Mode mode) => SetColorFilter (new PorterDuffColorFilter (color, mode));
		public virtual Drawable Mutate () => this;
		public virtual int IntrinsicWidth => -1;
		public virtual int IntrinsicHeight => -1;
	}

	public abstract class PaintDrawable : Drawable
	{
		internal Paint paint = new Paint (PaintFlags.AntiAlias);
		public override int Opacity => -3;
		public override void SetAlpha (int alpha) => paint.Alpha = alpha;
		public override void SetColorFilter (ColorFilter colorFilter) => paint.SetColorFilter (colorFilter);
	}

	public class BitmapDrawable : PaintDrawable
	{
		public BitmapDrawable (Bitmap bitmap) => Bitmap = bitmap;
		public BitmapDrawable (Resources res, Bitmap bitmap) : this (bitmap) { }
		public Bitmap Bitmap { get; private set; }
		/// <summary>
		/// A null Bitmap throws here, whereas Android's BitmapDrawable reports -1 for its intrinsic
		/// size.
		/// </summary>
		public override int IntrinsicWidth => Bitmap.Width;
		public override int IntrinsicHeight => Bitmap.Height;

		public override void Draw (Canvas canvas)
		{
			if (Bitmap != null && !Bitmap.IsRecycled)
				canvas.DrawBitmap (Bitmap, null, Bounds, paint);
		}
	}

	public class ColorDrawable : PaintDrawable
	{
		public ColorDrawable (Color color) => Color = color;

		public Color Color {
			get => paint.Color;
			set => paint.Color = value;
		}

		public override void Draw (Canvas canvas) => canvas.DrawRect (Bounds, paint);
	}

	public class GradientDrawable : PaintDrawable
	{
		internal bool oval;
		internal int [] gradient;
		internal int angle;
		internal float radius, stroke_width;
		internal int width = -1, height = -1;
		internal Paint stroke;
		Color fill = Color.Transparent;
		int fill_alpha = 255;
		public void SetColor (int argb) => fill = new Color (argb);

		public void SetStroke (int width, int color)
		{
			stroke_width = width;
			stroke = new Paint (PaintFlags.AntiAlias) { Color = new Color (color), StrokeWidth = width };
			stroke.SetStyle (Paint.Style.Stroke);
		}

		public void SetCornerRadius (float radius) => this.radius = radius;
		public override int IntrinsicWidth => width;
		public override int IntrinsicHeight => height;

		public override void SetAlpha (int alpha)
		{
			fill_alpha = alpha;
			if (stroke != null)
				stroke.Alpha = alpha;
		}

		public override void SetColorFilter (ColorFilter colorFilter)
		{
			base.SetColorFilter (colorFilter);
			if (stroke != null)
				stroke.SetColorFilter (colorFilter);
		}

		public override void Draw (Canvas canvas)
		{
			var b = Bounds;
			float inset = stroke_width / 2;
			var r = new RectF (b.Left + inset, b.Top + inset, b.Right - inset, b.Bottom - inset);
			paint.Color = gradient != null ? Color.Argb (fill_alpha, 0, 0, 0) : Color.Argb (fill.A * fill_alpha / 255, fill.R, fill.G, fill.B);
			if (gradient != null) {
				double a = angle * Math.PI / 180;
				float cx = r.CenterX (), cy = r.CenterY (), dx = (float)Math.Cos (a) * r.Width () / 2, dy = -(float)Math.Sin (a) * r.Height () / 2;
				paint.SetShader (new LinearGradient (cx - dx, cy - dy, cx + dx, cy + dy, gradient, null, Shader.TileMode.Clamp));
			}
			Fill (canvas, r, paint);
			if (stroke != null)
				Fill (canvas, r, stroke);
		}

		void Fill (Canvas canvas, RectF r, Paint p)
		{
			if (oval)
				canvas.DrawOval (r, p);
			else if (radius > 0)
				canvas.DrawRoundRect (r, radius, radius, p);
			else
				canvas.DrawRect (r, p);
		}
	}

	public class RotateDrawable : Drawable
	{
		internal Drawable drawable;
		internal float degrees, pivot_x = .5f, pivot_y = .5f;
		public override int Opacity => -3;
		public override int IntrinsicWidth => drawable.IntrinsicWidth;
		public override int IntrinsicHeight => drawable.IntrinsicHeight;
		protected override void OnBoundsChange (Rect bounds) => drawable.SetBounds (bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);
		public override void SetAlpha (int alpha) => drawable.SetAlpha (alpha);
		public override void SetColorFilter (ColorFilter colorFilter) => drawable.SetColorFilter (colorFilter);

		public override Drawable Mutate ()
		{
			drawable.Mutate ();
			return this;
		}

		public override void Draw (Canvas canvas)
		{
			var b = Bounds;
			canvas.Save ();
			canvas.Rotate (degrees, b.Left + b.Width () * pivot_x, b.Top + b.Height () * pivot_y);
			drawable.Draw (canvas);
			canvas.Restore ();
		}
	}

	static class DrawableInflater
	{
		static string A (XElement e, string name) => (string)e.Attribute (Resources.AndroidNs + name);

		/// <summary>
		/// Any value is divided by 100, whether or not it ends in '%'. Android reads a pivot
		/// without '%' as an absolute pixel offset.
		/// </summary>
		static float Fraction (string value) => value == null ? .5f : float.Parse (value.TrimEnd ('%'), System.Globalization.CultureInfo.InvariantCulture) / 100;

		internal static Drawable Inflate (XElement e, Resources res)
		{
			if (e.Name.LocalName == "rotate") {
				var inner = e.Element ("shape");
				// Only fromDegrees and an inner shape element are read. Android's rotate drawable
				// picks an angle between fromDegrees and toDegrees from the level, and it also
				// accepts a drawable attribute.
				return new RotateDrawable {
					drawable = Inflate (inner, res),
					degrees = res.ParseFloat (A (e, "fromDegrees") ?? "0"),
					pivot_x = Fraction (A (e, "pivotX")),
					pivot_y = Fraction (A (e, "pivotY")),
				};
			}
			var d = new GradientDrawable { oval = A (e, "shape") == "oval" };
			foreach (var c in e.Elements ()) {
				switch (c.Name.LocalName) {
				case "solid":
					d.SetColor (res.ParseColor (A (c, "color")));
					break;
				case "stroke":
					d.SetStroke (res.ParseDimension (A (c, "width")), res.ParseColor (A (c, "color")));
					break;
				case "corners":
					d.SetCornerRadius (res.ParseDimension (A (c, "radius")));
					break;
				case "gradient":
					// Only startColor and endColor are read, so centerColor and the radial and
					// sweep types are not supported here.
					d.gradient = new [] { res.ParseColor (A (c, "startColor")), res.ParseColor (A (c, "endColor")) };
					d.angle = (int)res.ParseFloat (A (c, "angle") ?? "0");
					break;
				case "size":
					d.width = res.ParseDimension (A (c, "width"));
					d.height = res.ParseDimension (A (c, "height"));
					break;
				}
			}
			return d;
		}
	}
}
