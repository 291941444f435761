// Stand-in for the Android platform (Mono.Android): TextView, Button, CheckBox, ImageView, ProgressBar and SeekBar.
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Java.Lang;

namespace Android.Widget
{
	public class TextView : View
	{
		string text = "";
		/// <summary>
		/// Text size and colour start from fixed values here rather than from the theme, as they do
		/// on Android.
		/// </summary>
		Paint paint = new Paint (PaintFlags.AntiAlias) { TextSize = 14, Color = Color.White };
		GravityFlags gravity = (GravityFlags)(-1);
		Drawable left_drawable;
		public TextView (Context context) : base (context) { }
		public TextView (Context context, IAttributeSet attrs) : base (context, attrs) { }

		internal override void ApplyAttributes (XmlAttributeSet a)
		{
			base.ApplyAttributes (a);
			var res = a.Resources;
			string v;
			if ((v = a.Attr ("text")) != null)
				text = res.Resolve (v);
			if ((v = a.Attr ("textSize")) != null)
				paint.TextSize = res.ParseDimensionF (v);
			if ((v = a.Attr ("textColor")) != null)
				paint.Color = new Color (res.ParseColor (v));
			gravity = a.Gravity ("gravity", gravity);
		}

		public string Text {
			get => text;
			set { text = value ?? ""; RequestLayout (); }
		}

		public float TextSize {
			get => paint.TextSize;
			set { paint.TextSize = value; RequestLayout (); }
		}

		public GravityFlags Gravity {
			get => gravity < 0 ? DefaultGravity : gravity;
			set => gravity = value;
		}

		internal virtual GravityFlags DefaultGravity => GravityFlags.Top | GravityFlags.Start;

		public void SetCompoundDrawablesWithIntrinsicBounds (int left, int top, int right, int bottom)
		{
			SetCompoundDrawablesWithIntrinsicBounds (left == 0 ? null : Resources.GetDrawable (left), null, null, null);
		}

		/// <summary>
		/// Only the left drawable is kept and drawn; the top, right and bottom ones are ignored,
		/// where Android draws all four.
		/// </summary>
		public void SetCompoundDrawablesWithIntrinsicBounds (Drawable left, Drawable top, Drawable right, Drawable bottom)
		{
			left_drawable = left;
			RequestLayout ();
		}

		internal virtual int Leading => left_drawable == null ? 0 : System.Math.Max (0, left_drawable.IntrinsicWidth) + 8;
		internal virtual int LeadingHeight => left_drawable == null ? 0 : left_drawable.IntrinsicHeight;

		List<string> Lines (int width)
		{
			var lines = new List<string> ();
			foreach (var para in text.Split ('\n')) {
				var line = "";
				foreach (var word in para.Split (' ')) {
					var next = line.Length == 0 ? word : line + " " + word;
					if (line.Length > 0 && paint.MeasureText (next) > width) {
						lines.Add (line);
						line = word;
					} else
						line = next;
				}
				lines.Add (line);
			}
			return lines;
		}

		protected override void OnMeasure (int widthMeasureSpec, int heightMeasureSpec)
		{
			int pad_w = PaddingLeft + PaddingRight + Leading, pad_h = PaddingTop + PaddingBottom;
			int avail = MeasureSpec.GetMode (widthMeasureSpec) == MeasureSpecMode.Unspecified ? int.MaxValue : MeasureSpec.GetSize (widthMeasureSpec) - pad_w;
			var lines = Lines (avail);
			float w = 0;
			foreach (var l in lines)
				w = System.Math.Max (w, paint.MeasureText (l));
			int h = (int)System.Math.Ceiling (lines.Count * paint.Font.Spacing);
			h = System.Math.Max (h, LeadingHeight);
			SetMeasuredDimension (ResolveSize (System.Math.Max ((int)System.Math.Ceiling (w) + pad_w, SuggestedMinimumWidth), widthMeasureSpec),
				ResolveSize (System.Math.Max (h + pad_h, SuggestedMinimumHeight), heightMeasureSpec));
		}

		protected override void OnDraw (Canvas canvas)
		{
			int left = PaddingLeft + Leading, width = Width - PaddingRight - left, height = Height - PaddingTop - PaddingBottom;
			if (left_drawable != null) {
				int dw = left_drawable.IntrinsicWidth, dh = left_drawable.IntrinsicHeight, top = PaddingTop + (height - dh) / 2;
				left_drawable.SetBounds (PaddingLeft, top, PaddingLeft + dw, top + dh);
				left_drawable.Draw (canvas);
			}
			var lines = Lines (width);
			float spacing = paint.Font.Spacing, block = lines.Count * spacing;
			int v = (int)Gravity & 112, h = (int)Gravity & 7;
			float y = PaddingTop + (v == 16 ? (height - block) / 2 : v == 80 ? height - block : 0) - paint.Font.Metrics.Ascent;
			foreach (var line in lines) {
				float lw = paint.MeasureText (line);
				canvas.DrawText (line, left + (h == 1 ? (width - lw) / 2 : h == 5 ? width - lw : 0), y, paint);
				y += spacing;
			}
		}
	}

	public class Button : TextView
	{
		public Button (Context context) : base (context) => Clickable = true;

		public Button (Context context, IAttributeSet attrs) : base (context, attrs) => Clickable = true;

		internal override GravityFlags DefaultGravity => GravityFlags.Center;
	}

	public class CompoundButton : Button
	{
		public CompoundButton (Context context, IAttributeSet attrs) : base (context, attrs) { }

		internal override void ApplyAttributes (XmlAttributeSet a)
		{
			base.ApplyAttributes (a);
			var v = a.Attr ("checked");
			Checked = v != null && a.Resources.ParseBool (v);
		}

		/// <summary>
		/// Changing Checked raises no event and requests no redraw here, unlike Android's
		/// CompoundButton, which refreshes its state and calls its OnCheckedChangeListener.
		/// </summary>
		public virtual bool Checked { get; set; }
		public void Toggle () => Checked = !Checked;

		public override bool PerformClick ()
		{
			Toggle ();
			return base.PerformClick ();
		}

		internal override int Leading => 40;
		internal override int LeadingHeight => 32;
		internal override GravityFlags DefaultGravity => GravityFlags.Left | GravityFlags.CenterVertical;

		protected override void OnDraw (Canvas canvas)
		{
			var p = new Paint (PaintFlags.AntiAlias) { Color = Enabled ? Color.White : Color.Gray, StrokeWidth = 2 };
			p.SetStyle (Paint.Style.Stroke);
			float top = (Height - 28) / 2f;
			canvas.DrawRect (PaddingLeft + 4, top, PaddingLeft + 32, top + 28, p);
			if (Checked) {
				p.SetStyle (Paint.Style.Fill);
				canvas.DrawRect (PaddingLeft + 9, top + 5, PaddingLeft + 27, top + 23, p);
			}
			base.OnDraw (canvas);
		}
	}

	public class CheckBox : CompoundButton
	{
		public CheckBox (Context context, IAttributeSet attrs) : base (context, attrs) { }
	}

	public class ImageView : View
	{
		Drawable drawable;
		public ImageView (Context context, IAttributeSet attrs) : base (context, attrs) { }

		internal override void ApplyAttributes (XmlAttributeSet a)
		{
			base.ApplyAttributes (a);
			var v = a.Attr ("src");
			if (v != null)
				drawable = a.Resources.ParseDrawable (v);
		}

		public void SetImageDrawable (Drawable drawable)
		{
			this.drawable = drawable;
			RequestLayout ();
		}

		protected override void OnMeasure (int widthMeasureSpec, int heightMeasureSpec)
		{
			int w = drawable == null ? 0 : System.Math.Max (0, drawable.IntrinsicWidth), h = drawable == null ? 0 : System.Math.Max (0, drawable.IntrinsicHeight);
			SetMeasuredDimension (ResolveSize (System.Math.Max (w + PaddingLeft + PaddingRight, SuggestedMinimumWidth), widthMeasureSpec),
				ResolveSize (System.Math.Max (h + PaddingTop + PaddingBottom, SuggestedMinimumHeight), heightMeasureSpec));
		}

		protected override void OnDraw (Canvas canvas)
		{
			if (drawable == null)
				return;
			int l = PaddingLeft, t = PaddingTop, w = Width - l - PaddingRight, h = Height - t - PaddingBottom;
			int dw = drawable.IntrinsicWidth, dh = drawable.IntrinsicHeight;
			if (dw > 0 && dh > 0) {
				float s = System.Math.Min ((float)w / dw, (float)h / dh);
				int sw = (int)(dw * s), sh = (int)(dh * s);
				l += (w - sw) / 2;
				t += (h - sh) / 2;
				w = sw;
				h = sh;
			}
			drawable.SetBounds (l, t, l + w, t + h);
			drawable.Draw (canvas);
		}
	}

	public class ProgressBar : View
	{
		int max = 100, progress;
		public ProgressBar (Context context, IAttributeSet attrs) : base (context, attrs) { }

		internal override void ApplyAttributes (XmlAttributeSet a)
		{
			base.ApplyAttributes (a);
			string v;
			if ((v = a.Attr ("max")) != null)
				max = (int)a.Resources.ParseFloat (v);
			if ((v = a.Attr ("progress")) != null)
				progress = (int)a.Resources.ParseFloat (v);
		}

		public virtual int Max {
			get => max;
			set {
				max = System.Math.Max (0, value);
				if (progress > max)
					SetProgress (max, false);
			}
		}

		public virtual int Progress {
			get => progress;
			set => SetProgress (value, false);
		}

		internal void SetProgress (int value, bool fromUser)
		{
			value = System.Math.Clamp (value, 0, max);
			if (value == progress)
				return;
			progress = value;
			OnProgressRefresh (fromUser);
		}

		internal virtual void OnProgressRefresh (bool fromUser) { }

		internal virtual int BarHeight => 16;

		protected override void OnMeasure (int widthMeasureSpec, int heightMeasureSpec)
		{
			SetMeasuredDimension (ResolveSize (48 + PaddingLeft + PaddingRight, widthMeasureSpec), ResolveSize (BarHeight + PaddingTop + PaddingBottom, heightMeasureSpec));
		}

		/// <summary>
		/// Always draws a horizontal bar, whereas Android's ProgressBar in its default style is an
		/// indeterminate spinning circle.
		/// </summary>
		protected override void OnDraw (Canvas canvas)
		{
			float l = PaddingLeft, r = Width - PaddingRight, cy = PaddingTop + (Height - PaddingTop - PaddingBottom) / 2f;
			float x = l + (r - l) * (max == 0 ? 0 : (float)progress / max);
			var p = new Paint (PaintFlags.AntiAlias) { Color = Color.DarkGray };
			canvas.DrawRect (l, cy - 2, r, cy + 2, p);
			p.Color = new Color (0x33, 0xB5, 0xE5);
			canvas.DrawRect (l, cy - 2, x, cy + 2, p);
			if (BarHeight > 16)
				canvas.DrawCircle (x, cy, 10, p);
		}
	}

	public abstract class AbsSeekBar : ProgressBar
	{
		protected AbsSeekBar (Context context, IAttributeSet attrs) : base (context, attrs) { }
	}

	public class SeekBar : AbsSeekBar
	{
		IOnSeekBarChangeListener listener;
		public SeekBar (Context context, IAttributeSet attrs) : base (context, attrs) { }

		[Register ("android/widget/SeekBar$OnSeekBarChangeListener", "", "Android.Widget.SeekBar/IOnSeekBarChangeListenerInvoker")]
		public interface IOnSeekBarChangeListener : IJavaObject
		{
			void OnProgressChanged (SeekBar seekBar, int progress, bool fromUser);
			void OnStartTrackingTouch (SeekBar seekBar);
			void OnStopTrackingTouch (SeekBar seekBar);
		}

		public void SetOnSeekBarChangeListener (IOnSeekBarChangeListener l) => listener = l;
		internal override int BarHeight => 32;
		internal override void OnProgressRefresh (bool fromUser) => listener?.OnProgressChanged (this, Progress, fromUser);

		internal void SetProgressFromUser (int progress)
		{
			listener?.OnStartTrackingTouch (this);
			SetProgress (progress, true);
			listener?.OnStopTrackingTouch (this);
		}

		/// <summary>
		/// Touches move the progress even when the bar is disabled, where Android's SeekBar ignores
		/// them.
		/// </summary>
		public override bool OnTouchEvent (MotionEvent e)
		{
			if (e.ActionMasked == MotionEventActions.Down && listener != null)
				listener.OnStartTrackingTouch (this);
			float w = Width - PaddingLeft - PaddingRight;
			if (w > 0)
				SetProgress ((int)System.Math.Round ((e.GetX () - PaddingLeft) / w * Max), true);
			if ((e.ActionMasked == MotionEventActions.Up || e.ActionMasked == MotionEventActions.Cancel) && listener != null)
				listener.OnStopTrackingTouch (this);
			return true;
		}
	}
}
