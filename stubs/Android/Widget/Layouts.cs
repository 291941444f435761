// Stand-in for the Android platform (Mono.Android): LinearLayout, FrameLayout, ScrollView, ViewFlipper and ViewSwitcher.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public enum Orientation { Horizontal = 0, Vertical = 1 }

	public class LinearLayout : ViewGroup
	{
		Orientation orientation;
		GravityFlags gravity = GravityFlags.Start | GravityFlags.Top;
		int total_length;
		public LinearLayout (Context context) : base (context) { }
		public LinearLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public LinearLayout (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }

		internal override void ApplyAttributes (XmlAttributeSet a)
		{
			base.ApplyAttributes (a);
			orientation = a.Attr ("orientation") == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
			gravity = a.Gravity ("gravity", gravity);
		}

		public Orientation Orientation {
			get => orientation;
			set { orientation = value; RequestLayout (); }
		}

		public new class LayoutParams : MarginLayoutParams
		{
			public float Weight { get; set; }
			public GravityFlags Gravity { get; set; } = (GravityFlags)(-1);
			public LayoutParams (int width, int height) : base (width, height) { }

			public LayoutParams (ViewGroup.LayoutParams source) : base (source) { }

			public LayoutParams (Context c, IAttributeSet attrs) : base (c, attrs)
			{
				var a = (XmlAttributeSet)attrs;
				var w = a.Attr ("layout_weight");
				Weight = w == null ? 0 : a.Resources.ParseFloat (w);
				Gravity = a.Gravity ("layout_gravity", Gravity);
			}
		}

		protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams ()
			=> orientation == Orientation.Vertical ? new LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
			: new LayoutParams (ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

		public override ViewGroup.LayoutParams GenerateLayoutParams (IAttributeSet attrs) => new LayoutParams (Context, attrs);

		protected override ViewGroup.LayoutParams GenerateLayoutParams (ViewGroup.LayoutParams p) => new LayoutParams (p);

		protected override bool CheckLayoutParams (ViewGroup.LayoutParams p) => p is LayoutParams;

		protected override void OnMeasure (int widthMeasureSpec, int heightMeasureSpec)
		{
			bool v = orientation == Orientation.Vertical;
			int main_spec = v ? heightMeasureSpec : widthMeasureSpec, cross_spec = v ? widthMeasureSpec : heightMeasureSpec;
			var main_mode = MeasureSpec.GetMode (main_spec);
			int main_padding = v ? PaddingTop + PaddingBottom : PaddingLeft + PaddingRight;
			int cross_padding = v ? PaddingLeft + PaddingRight : PaddingTop + PaddingBottom;
			int total = 0;
			float total_weight = 0;
			bool skipped = false;
			foreach (var c in children) {
				if (c.Visibility == ViewStates.Gone)
					continue;
				var lp = (LayoutParams)c.LayoutParameters;
				int main_margins = v ? lp.TopMargin + lp.BottomMargin : lp.LeftMargin + lp.RightMargin;
				int lp_main = v ? lp.Height : lp.Width;
				total_weight += lp.Weight;
				if (main_mode == MeasureSpecMode.Exactly && lp_main == 0 && lp.Weight > 0) {
					total += main_margins;
					skipped = true;
				} else {
					if (lp_main == 0 && lp.Weight > 0)
						SetMain (lp, v, ViewGroup.LayoutParams.WrapContent);
					int used = total_weight == 0 ? total : 0;
					MeasureChildWithMargins (c, widthMeasureSpec, v ? 0 : used, heightMeasureSpec, v ? used : 0);
					SetMain (lp, v, lp_main);
					total += Main (c, v) + main_margins;
				}
			}
			total += main_padding;
			int main_size = ResolveSize (Math.Max (total, v ? SuggestedMinimumHeight : SuggestedMinimumWidth), main_spec);
			int delta = main_size - total;
			if (skipped || delta != 0 && total_weight > 0) {
				// Weights are shared out over their own sum; the android:weightSum attribute,
				// which Android's LinearLayout uses in place of that sum when it is set, is not
				// read here.
				float weight_sum = total_weight;
				total = 0;
				foreach (var c in children) {
					if (c.Visibility == ViewStates.Gone)
						continue;
					var lp = (LayoutParams)c.LayoutParameters;
					if (lp.Weight > 0) {
						int share = (int)(lp.Weight * delta / weight_sum);
						weight_sum -= lp.Weight;
						delta -= share;
						int child_cross = GetChildMeasureSpec (cross_spec, cross_padding + CrossMargins (lp, v), v ? lp.Width : lp.Height);
						int main_px = (v ? lp.Height : lp.Width) != 0 || main_mode != MeasureSpecMode.Exactly ? Main (c, v) + share : share;
						int child_main = MeasureSpec.MakeMeasureSpec (Math.Max (0, main_px), MeasureSpecMode.Exactly);
						c.Measure (v ? child_cross : child_main, v ? child_main : child_cross);
					}
					total += Main (c, v) + (v ? lp.TopMargin + lp.BottomMargin : lp.LeftMargin + lp.RightMargin);
				}
				total += main_padding;
			}
			int max_cross = 0, alt_cross = 0;
			bool match_cross = false, all_fill = true;
			foreach (var c in children) {
				if (c.Visibility == ViewStates.Gone)
					continue;
				var lp = (LayoutParams)c.LayoutParameters;
				bool fill = (v ? lp.Width : lp.Height) == ViewGroup.LayoutParams.MatchParent, local = fill && MeasureSpec.GetMode (cross_spec) != MeasureSpecMode.Exactly;
				match_cross |= local;
				all_fill &= fill;
				max_cross = Math.Max (max_cross, Cross (c, v) + CrossMargins (lp, v));
				alt_cross = Math.Max (alt_cross, (local ? 0 : Cross (c, v)) + CrossMargins (lp, v));
			}
			if (!all_fill && MeasureSpec.GetMode (cross_spec) != MeasureSpecMode.Exactly)
				max_cross = alt_cross;
			max_cross = Math.Max (max_cross + cross_padding, v ? SuggestedMinimumWidth : SuggestedMinimumHeight);
			int cross_size = ResolveSize (max_cross, cross_spec);
			SetMeasuredDimension (v ? cross_size : main_size, v ? main_size : cross_size);
			total_length = total;
			if (!match_cross)
				return;
			foreach (var c in children) {
				var lp = (LayoutParams)c.LayoutParameters;
				if (c.Visibility == ViewStates.Gone || (v ? lp.Width : lp.Height) != ViewGroup.LayoutParams.MatchParent)
					continue;
				int cross = MeasureSpec.MakeMeasureSpec (Math.Max (0, cross_size - cross_padding - CrossMargins (lp, v)), MeasureSpecMode.Exactly);
				int main = MeasureSpec.MakeMeasureSpec (Main (c, v), MeasureSpecMode.Exactly);
				c.Measure (v ? cross : main, v ? main : cross);
			}
		}

		static int Main (View c, bool v) { return v ? c.MeasuredHeight : c.MeasuredWidth; }
		static int Cross (View c, bool v) { return v ? c.MeasuredWidth : c.MeasuredHeight; }
		static int CrossMargins (LayoutParams lp, bool v) { return v ? lp.LeftMargin + lp.RightMargin : lp.TopMargin + lp.BottomMargin; }

		static void SetMain (LayoutParams lp, bool v, int value)
		{
			if (v)
				lp.Height = value;
			else
				lp.Width = value;
		}

		protected override void OnLayout (bool changed, int l, int t, int r, int b)
		{
			bool v = orientation == Orientation.Vertical;
			int space = v ? b - t : r - l;
			int start = v ? PaddingTop : PaddingLeft;
			// Only the low gravity bits are tested, here and for each child below, so Start and
			// End act as left and right whatever the layout direction, where Android mirrors them
			// for right-to-left layouts.
			int main_gravity = (int)gravity & (v ? 112 : 7);
			int pos = main_gravity == (v ? 80 : 5) ? start + space - total_length
				: main_gravity == (v ? 16 : 1) ? start + (space - total_length) / 2 : start;
			int cross_start = v ? PaddingLeft : PaddingTop;
			int cross_end = (v ? r - l - PaddingRight : b - t - PaddingBottom);
			foreach (var c in children) {
				if (c.Visibility == ViewStates.Gone)
					continue;
				var lp = (LayoutParams)c.LayoutParameters;
				int g = (int)(lp.Gravity < 0 ? gravity : lp.Gravity) & (v ? 7 : 112);
				int size = Cross (c, v), m_start = v ? lp.LeftMargin : lp.TopMargin, m_end = v ? lp.RightMargin : lp.BottomMargin;
				int cross = g == (v ? 1 : 16) ? cross_start + (cross_end - cross_start - size) / 2 + m_start - m_end
					: g == (v ? 5 : 80) ? cross_end - size - m_end : cross_start + m_start;
				pos += v ? lp.TopMargin : lp.LeftMargin;
				if (v)
					c.Layout (cross, pos, cross + c.MeasuredWidth, pos + c.MeasuredHeight);
				else
					c.Layout (pos, cross, pos + c.MeasuredWidth, cross + c.MeasuredHeight);
				pos += Main (c, v) + (v ? lp.BottomMargin : lp.RightMargin);
			}
		}
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout (Context context) : base (context) { }
		public FrameLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public new class LayoutParams : MarginLayoutParams
		{
			public GravityFlags Gravity { get; set; } = (GravityFlags)(-1);
			public LayoutParams (int width, int height) : base (width, height) { }

			public LayoutParams (ViewGroup.LayoutParams source) : base (source) { }

			public LayoutParams (Context c, IAttributeSet attrs) : base (c, attrs) => Gravity = ((XmlAttributeSet)attrs).Gravity ("layout_gravity", Gravity);
		}

		protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams () => new LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

		public override ViewGroup.LayoutParams GenerateLayoutParams (IAttributeSet attrs) => new LayoutParams (Context, attrs);

		protected override ViewGroup.LayoutParams GenerateLayoutParams (ViewGroup.LayoutParams p) => new LayoutParams (p);

		protected override bool CheckLayoutParams (ViewGroup.LayoutParams p) => p is LayoutParams;

		protected override void OnMeasure (int widthMeasureSpec, int heightMeasureSpec)
		{
			bool measure_match = MeasureSpec.GetMode (widthMeasureSpec) != MeasureSpecMode.Exactly || MeasureSpec.GetMode (heightMeasureSpec) != MeasureSpecMode.Exactly;
			var match = new List<View> ();
			int max_w = 0, max_h = 0;
			foreach (var c in children) {
				if (c.Visibility == ViewStates.Gone)
					continue;
				MeasureChildWithMargins (c, widthMeasureSpec, 0, heightMeasureSpec, 0);
				var lp = (LayoutParams)c.LayoutParameters;
				max_w = Math.Max (max_w, c.MeasuredWidth + lp.LeftMargin + lp.RightMargin);
				max_h = Math.Max (max_h, c.MeasuredHeight + lp.TopMargin + lp.BottomMargin);
				if (measure_match && (lp.Width == ViewGroup.LayoutParams.MatchParent || lp.Height == ViewGroup.LayoutParams.MatchParent))
					match.Add (c);
			}
			max_w = Math.Max (max_w + PaddingLeft + PaddingRight, SuggestedMinimumWidth);
			max_h = Math.Max (max_h + PaddingTop + PaddingBottom, SuggestedMinimumHeight);
			SetMeasuredDimension (ResolveSize (max_w, widthMeasureSpec), ResolveSize (max_h, heightMeasureSpec));
			if (match.Count < 2)
				return;
			foreach (var c in match) {
				var lp = (LayoutParams)c.LayoutParameters;
				int h_pad = PaddingLeft + PaddingRight + lp.LeftMargin + lp.RightMargin, v_pad = PaddingTop + PaddingBottom + lp.TopMargin + lp.BottomMargin;
				c.Measure (lp.Width == ViewGroup.LayoutParams.MatchParent ? MeasureSpec.MakeMeasureSpec (Math.Max (0, MeasuredWidth - h_pad), MeasureSpecMode.Exactly) : GetChildMeasureSpec (widthMeasureSpec, h_pad, lp.Width),
					lp.Height == ViewGroup.LayoutParams.MatchParent ? MeasureSpec.MakeMeasureSpec (Math.Max (0, MeasuredHeight - v_pad), MeasureSpecMode.Exactly) : GetChildMeasureSpec (heightMeasureSpec, v_pad, lp.Height));
			}
		}

		protected override void OnLayout (bool changed, int l, int t, int r, int b)
		{
			int left = PaddingLeft, right = r - l - PaddingRight, top = PaddingTop, bottom = b - t - PaddingBottom;
			foreach (var c in children) {
				if (c.Visibility == ViewStates.Gone)
					continue;
				var lp = (LayoutParams)c.LayoutParameters;
				int g = lp.Gravity < 0 ? (int)(GravityFlags.Top | GravityFlags.Start) : (int)lp.Gravity;
				int w = c.MeasuredWidth, h = c.MeasuredHeight;
				int x = (g & 7) == 1 ? left + (right - left - w) / 2 + lp.LeftMargin - lp.RightMargin : (g & 7) == 5 ? right - w - lp.RightMargin : left + lp.LeftMargin;
				int y = (g & 112) == 16 ? top + (bottom - top - h) / 2 + lp.TopMargin - lp.BottomMargin : (g & 112) == 80 ? bottom - h - lp.BottomMargin : top + lp.TopMargin;
				c.Layout (x, y, x + w, y + h);
			}
		}
	}

	/// <summary>
	/// Apart from allowing one child and measuring it with unbounded height, this class adds no
	/// scrolling of its own, where Android's ScrollView tracks drags and flings and keeps a scroll
	/// offset.
	/// </summary>
	public class ScrollView : FrameLayout
	{
		public ScrollView (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public override void AddView (View child, int index, ViewGroup.LayoutParams @params)
		{
			if (ChildCount > 0)
				throw new Java.Lang.IllegalStateException ("ScrollView can host only one direct child");
			base.AddView (child, index, @params);
		}

		protected override void MeasureChildWithMargins (View child, int parentWidthMeasureSpec, int widthUsed, int parentHeightMeasureSpec, int heightUsed)
		{
			var lp = (MarginLayoutParams)child.LayoutParameters;
			child.Measure (GetChildMeasureSpec (parentWidthMeasureSpec, PaddingLeft + PaddingRight + lp.LeftMargin + lp.RightMargin + widthUsed, lp.Width),
				MeasureSpec.MakeMeasureSpec (0, MeasureSpecMode.Unspecified));
		}
	}

	/// <summary>
	/// Switching children only flips their visibility; no in or out animations run, unlike
	/// Android's ViewAnimator.
	/// </summary>
	public class ViewAnimator : FrameLayout
	{
		int which;
		public ViewAnimator (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public int DisplayedChild {
			get => which;
			set {
				which = value >= ChildCount ? 0 : value < 0 ? ChildCount - 1 : value;
				for (int i = 0; i < ChildCount; i++)
					GetChildAt (i).Visibility = i == which ? ViewStates.Visible : ViewStates.Gone;
			}
		}

		public override void AddView (View child, int index, ViewGroup.LayoutParams @params)
		{
			base.AddView (child, index, @params);
			child.Visibility = ChildCount == 1 ? ViewStates.Visible : ViewStates.Gone;
			if (index >= 0 && index <= which && ChildCount > 1)
				DisplayedChild = which + 1;
		}
	}

	/// <summary>
	/// No automatic flipping is provided (no StartFlipping or flip interval), unlike Android's
	/// ViewFlipper.
	/// </summary>
	public class ViewFlipper : ViewAnimator
	{
		public ViewFlipper (Context context, IAttributeSet attrs) : base (context, attrs) { }
	}

	/// <summary>
	/// Any number of children may be added here, where Android's ViewSwitcher throws an
	/// IllegalStateException once it already holds two.
	/// </summary>
	public class ViewSwitcher : ViewAnimator
	{
		public ViewSwitcher (Context context, IAttributeSet attrs) : base (context, attrs) { }
	}
}
