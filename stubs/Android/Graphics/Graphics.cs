// Stand-in for the Android platform (Mono.Android): Android.Graphics on SkiaSharp (bitmaps, canvas, paint, shaders, filters).
using System;
using System.IO;
using System.Linq;
using Android.Util;
using SkiaSharp;

namespace Android.Graphics
{
	public class Rect : Java.Lang.Object
	{
		public int Left { get; set; }
		public int Top { get; set; }
		public int Right { get; set; }
		public int Bottom { get; set; }

		public Rect () { }
		public void Set (int left, int top, int right, int bottom) => (Left, Top, Right, Bottom) = (left, top, right, bottom);
		public int Width () => Right - Left;
		public int Height () => Bottom - Top;
		internal SKRect Sk => new SKRect (Left, Top, Right, Bottom);
	}

	public class RectF : Java.Lang.Object
	{
		public float Left { get; set; }
		public float Top { get; set; }
		public float Right { get; set; }
		public float Bottom { get; set; }

		public RectF (float left, float top, float right, float bottom) => Set (left, top, right, bottom);
		public void Set (float left, float top, float right, float bottom) => (Left, Top, Right, Bottom) = (left, top, right, bottom);
		public float Width () => Right - Left;
		public float Height () => Bottom - Top;
		public float CenterX () => (Left + Right) / 2;
		public float CenterY () => (Top + Bottom) / 2;
		internal SKRect Sk => new SKRect (Left, Top, Right, Bottom);
	}

	public class PorterDuff : Java.Lang.Object
	{
		public enum Mode { Clear, SrcOver, SrcIn }

		static readonly SKBlendMode [] blend = {
			SKBlendMode.Clear, SKBlendMode.SrcOver, SKBlendMode.SrcIn
		};
		internal static SKBlendMode Sk (Mode mode) => blend [(int)mode];
	}

	public class ColorFilter : Java.Lang.Object
	{
		internal SKColorFilter Sk;
	}

	public class PorterDuffColorFilter : ColorFilter
	{
		public PorterDuffColorFilter (Color color, PorterDuff.Mode mode) => Sk = SKColorFilter.CreateBlendMode (new SKColor ((uint)color.ToArgb ()), PorterDuff.Sk (mode));
	}

	public class Shader : Java.Lang.Object
	{
		public enum TileMode { Clamp }

		internal SKShader Sk;
		internal static SKColor [] Colors (int [] colors) => colors.Select (c => new SKColor ((uint)c)).ToArray ();
		internal static SKShaderTileMode Tile (TileMode mode) => SKShaderTileMode.Clamp;
	}

	public class LinearGradient : Shader
	{
		public LinearGradient (float x0, float y0, float x1, float y1, int [] colors, float [] positions, TileMode tile)
			=> Sk = SKShader.CreateLinearGradient (new SKPoint (x0, y0), new SKPoint (x1, y1), Colors (colors), positions, Tile (tile));
	}

	public class SweepGradient : Shader
	{
		public SweepGradient (float cx, float cy, int [] colors, float [] positions)
			=> Sk = SKShader.CreateSweepGradient (new SKPoint (cx, cy), Colors (colors), positions);
	}

	public sealed class Typeface : Java.Lang.Object
	{
		internal SKTypeface Sk;

		Typeface (SKTypeface sk) => Sk = sk;
		/// <summary>
		/// The face is picked from the fonts installed on the host: the first of these families
		/// found under that exact name, or Skia's default face. On Android, Default is the system's
		/// default sans-serif face.
		/// </summary>
		public static readonly Typeface Default = Find ("Roboto", "DejaVu Sans", "Liberation Sans", "Arial");
		public static readonly Typeface Monospace = Find ("Droid Sans Mono", "DejaVu Sans Mono", "Liberation Mono", "Courier New");

		static Typeface Find (params string [] families)
		{
			foreach (var f in families) {
				var t = SKTypeface.FromFamilyName (f);
				if (t != null && t.FamilyName == f)
					return new Typeface (t);
			}
			return new Typeface (SKTypeface.Default);
		}
	}

	[Flags]
	public enum PaintFlags { AntiAlias = 1 }

	public enum Format { Translucent = -3 }

	public class Paint : Java.Lang.Object
	{
		public enum Align { Left }
		public enum Style { Fill, Stroke }

		internal SKPaint Sk = new SKPaint ();
		internal SKFont Font = new SKFont (Typeface.Default.Sk, 12);
		public Paint () { }
		public Paint (PaintFlags flags) => AntiAlias = flags.HasFlag (PaintFlags.AntiAlias);

		public Color Color {
			get => new Color ((int)(uint)Sk.Color);
			set => Sk.Color = new SKColor ((uint)value.ToArgb ());
		}

		public int Alpha {
			get => Sk.Color.Alpha;
			set => Sk.Color = Sk.Color.WithAlpha ((byte)Math.Clamp (value, 0, 255));
		}

		public bool AntiAlias {
			get => Sk.IsAntialias;
			set => Sk.IsAntialias = value;
		}

		public bool FakeBoldText {
			get => Font.Embolden;
			set => Font.Embolden = value;
		}

		public float TextSize {
			get => Font.Size;
			set => Font.Size = value;
		}

		public float StrokeWidth {
			get => Sk.StrokeWidth;
			set => Sk.StrokeWidth = value;
		}

		public Align TextAlign { get; set; }
		public float Density { get; set; }
		public bool LinearText { get; set; }
		public Typeface Typeface { get; private set; }

		public Typeface SetTypeface (Typeface typeface)
		{
			Font.Typeface = (typeface ?? Typeface.Default).Sk;
			return Typeface = typeface;
		}

		public void SetStyle (Style style) => Sk.Style = style == Style.Fill ? SKPaintStyle.Fill : SKPaintStyle.Stroke;

		public ColorFilter SetColorFilter (ColorFilter filter)
		{
			Sk.ColorFilter = filter == null ? null : filter.Sk;
			return filter;
		}

		public Shader SetShader (Shader shader)
		{
			Sk.Shader = shader == null ? null : shader.Sk;
			return shader;
		}

		public float MeasureText (string text) => Font.MeasureText (text);
		/// <summary>
		/// Text is always drawn left-aligned here, and the value stored in TextAlign is never read.
		/// Android's Paint applies its text alignment when drawing.
		/// </summary>
		internal SKTextAlign SkAlign => SKTextAlign.Left;
	}

	public sealed class Bitmap : Java.Lang.Object
	{
		public enum Config { Argb8888 }
		public enum CompressFormat { Png }

		internal SKBitmap Sk;
		internal Bitmap (SKBitmap sk) => Sk = sk;
		public int Width => Sk.Width;
		public int Height => Sk.Height;
		public bool IsRecycled => Sk == null;
		static SKImageInfo Info (int width, int height) => new SKImageInfo (width, height, SKColorType.Bgra8888, SKAlphaType.Premul);

		public static Bitmap CreateBitmap (int width, int height, Config config)
		{
			// Bad sizes throw the base RuntimeException here. Android throws
			// IllegalArgumentException, so a catch for that type will not catch this one.
			if (width <= 0 || height <= 0)
				throw new Java.Lang.RuntimeException ("width and height must be > 0");
			var sk = new SKBitmap (Info (width, height));
			sk.Erase (SKColors.Transparent);
			return new Bitmap (sk);
		}

		/// <summary>
		/// The display metrics are ignored here. Android's overload takes the bitmap's density from
		/// the metrics.
		/// </summary>
		public static Bitmap CreateBitmap (DisplayMetrics display, int width, int height, Config config) => CreateBitmap (width, height, config);

		public static Bitmap CreateScaledBitmap (Bitmap src, int dstWidth, int dstHeight, bool filter)
			=> new Bitmap (src.Sk.Resize (Info (dstWidth, dstHeight), filter ? new SKSamplingOptions (SKFilterMode.Linear) : SKSamplingOptions.Default));
		public int GetPixel (int x, int y) => (int)(uint)Sk.GetPixel (x, y);

		public bool Compress (CompressFormat format, int quality, Stream stream)
			=> Sk.Encode (stream, SKEncodedImageFormat.Png, quality);

		/// <summary>
		/// Disposing frees the pixels and makes IsRecycled true. In Mono.Android, Dispose only
		/// releases the managed peer and leaves the Java bitmap unrecycled.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (Sk != null)
				Sk.Dispose ();
			Sk = null;
		}
	}

	public static class BitmapFactory
	{
		public static Bitmap DecodeStream (Stream stream)
		{
			var sk = stream == null ? null : SKBitmap.Decode (stream);
			return sk == null ? null : new Bitmap (sk);
		}

		public static Bitmap DecodeFile (string pathName)
		{
			if (!File.Exists (pathName))
				return null;
			using (var s = File.OpenRead (pathName))
				return DecodeStream (s);
		}

		public static Bitmap DecodeFileDescriptor (Java.IO.FileDescriptor fd)
		{
			using (var s = fd.Open ())
				return DecodeStream (s);
		}

		public static Bitmap DecodeResource (Android.Content.Res.Resources res, int id)
		{
			using (var s = res.OpenDrawablePng (id))
				return DecodeStream (s);
		}
	}

	public class Canvas : Java.Lang.Object
	{
		internal SKCanvas Sk;
		Bitmap bitmap;
		public Canvas () { }
		public Canvas (Bitmap bitmap) => SetBitmap (bitmap);

		public void SetBitmap (Bitmap bitmap)
		{
			if (Sk != null)
				Sk.Dispose ();
			this.bitmap = bitmap;
			Sk = bitmap == null ? null : new SKCanvas (bitmap.Sk);
		}

		public void DrawColor (Color color) => DrawColor (color, PorterDuff.Mode.SrcOver);
		public void DrawColor (Color color, PorterDuff.Mode mode) => Sk.DrawColor (new SKColor ((uint)color.ToArgb ()), PorterDuff.Sk (mode));
		public void DrawBitmap (Bitmap bitmap, float left, float top, Paint paint) => Sk.DrawBitmap (bitmap.Sk, left, top, paint == null ? null : paint.Sk);
		public void DrawBitmap (Bitmap bitmap, Rect src, Rect dst, Paint paint) => DrawBitmap (bitmap, src, dst.Sk, paint);

		void DrawBitmap (Bitmap bitmap, Rect src, SKRect dst, Paint paint)
		{
			using (var image = SKImage.FromBitmap (bitmap.Sk))
				Sk.DrawImage (image, src == null ? new SKRect (0, 0, bitmap.Width, bitmap.Height) : src.Sk, dst, new SKSamplingOptions (SKFilterMode.Linear), paint == null ? null : paint.Sk);
		}

		public void DrawText (string text, float x, float y, Paint paint) => Sk.DrawText (text, x, y, paint.SkAlign, paint.Font, paint.Sk);
		public void DrawRect (float left, float top, float right, float bottom, Paint paint) => Sk.DrawRect (new SKRect (left, top, right, bottom), paint.Sk);
		public void DrawRect (Rect rect, Paint paint) => Sk.DrawRect (rect.Sk, paint.Sk);
		public void DrawRect (RectF rect, Paint paint) => Sk.DrawRect (rect.Sk, paint.Sk);
		public void DrawRoundRect (RectF rect, float rx, float ry, Paint paint) => Sk.DrawRoundRect (rect.Sk, rx, ry, paint.Sk);
		public void DrawCircle (float cx, float cy, float radius, Paint paint) => Sk.DrawCircle (cx, cy, radius, paint.Sk);
		public void DrawOval (RectF oval, Paint paint) => Sk.DrawOval (oval.Sk, paint.Sk);
		public void DrawArc (RectF oval, float startAngle, float sweepAngle, bool useCenter, Paint paint) => Sk.DrawArc (oval.Sk, startAngle, sweepAngle, useCenter, paint.Sk);
		public int Save () => Sk.Save ();

		internal void SaveLayerAlpha (float alpha)
		{
			using (var p = new SKPaint { Color = SKColors.Black.WithAlpha ((byte)(alpha * 255)) })
				Sk.SaveLayer (p);
		}

		public void Restore () => Sk.Restore ();
		public void RestoreToCount (int saveCount) => Sk.RestoreToCount (saveCount);
		public void Translate (float dx, float dy) => Sk.Translate (dx, dy);
		public void Scale (float sx, float sy) => Sk.Scale (sx, sy);
		public void Scale (float sx, float sy, float px, float py) => Sk.Scale (sx, sy, px, py);
		public void Rotate (float degrees, float px, float py) => Sk.RotateDegrees (degrees, px, py);
		public void ClipRect (float left, float top, float right, float bottom) => Sk.ClipRect (new SKRect (left, top, right, bottom));
	}
}

namespace Android.Text
{
	public class TextPaint : Android.Graphics.Paint
	{
	}
}
