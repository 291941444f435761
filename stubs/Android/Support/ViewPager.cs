// Stand-in for the Android support library v4 (Android.Support.V4.View): ViewPager, PagerAdapter and PagerTabStrip.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace Android.Support.V4.View
{
	public abstract class PagerAdapter : Java.Lang.Object
	{
		public abstract int Count { get; }
		public abstract bool IsViewFromObject (global::Android.Views.View view, Java.Lang.Object @object);
		public virtual Java.Lang.Object InstantiateItem (ViewGroup container, int position) => throw new UnsupportedOperationException ("Required method instantiateItem was not overridden");
		public virtual void DestroyItem (ViewGroup container, int position, Java.Lang.Object @object) => throw new UnsupportedOperationException ("Required method destroyItem was not overridden");
		public virtual void StartUpdate (ViewGroup container) { }
		public virtual void FinishUpdate (ViewGroup container) { }
		public virtual void SetPrimaryItem (ViewGroup container, int position, Java.Lang.Object @object) { }
		public virtual ICharSequence GetPageTitleFormatted (int position) => null;
	}

	[Register ("android/support/v4/view/ViewPager", DoNotGenerateAcw = true)]
	public class ViewPager : ViewGroup
	{
		PagerAdapter adapter;
		int current;
		readonly List<Tuple<int, Java.Lang.Object>> items = new List<Tuple<int, Java.Lang.Object>> ();

		public ViewPager (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public PagerAdapter Adapter {
			get => adapter;
			set {
				if (adapter != null) {
					adapter.StartUpdate (this);
					foreach (var i in items)
						adapter.DestroyItem (this, i.Item1, i.Item2);
					adapter.FinishUpdate (this);
					items.Clear ();
				}
				adapter = value;
				current = 0;
				if (Width > 0)
					Populate ();
				RequestLayout ();
			}
		}

		public int CurrentItem {
			get => current;
			set => SetCurrentItem (value, true);
		}

		public void SetCurrentItem (int item, bool smoothScroll)
		{
			if (adapter == null || adapter.Count <= 0)
				return;
			// smoothScroll is ignored: the page changes at once with no scroll animation, and an
			// out-of-range item is clamped.
			current = System.Math.Clamp (item, 0, adapter.Count - 1);
			if (Width > 0)
				Populate ();
			RequestLayout ();
		}

		void Populate ()
		{
			if (adapter == null)
				return;
			// Only the current page and one neighbour on each side are kept. This matches the
			// support library's default offscreen limit of one, which cannot be changed here.
			int lo = System.Math.Max (0, current - 1), hi = System.Math.Min (adapter.Count - 1, current + 1);
			adapter.StartUpdate (this);
			foreach (var i in items.Where (i => i.Item1 < lo || i.Item1 > hi).ToArray ()) {
				adapter.DestroyItem (this, i.Item1, i.Item2);
				items.Remove (i);
			}
			for (int p = lo; p <= hi; p++)
				if (!items.Any (i => i.Item1 == p))
					items.Add (Tuple.Create (p, adapter.InstantiateItem (this, p)));
			var primary = items.FirstOrDefault (i => i.Item1 == current);
			if (primary != null)
				adapter.SetPrimaryItem (this, current, primary.Item2);
			adapter.FinishUpdate (this);
			foreach (var strip in children.OfType<PagerTabStrip> ())
				strip.Update (this);
		}

		// The title strip is a decor view: it sits at the top, the pages below it.
		int StripHeight => children.OfType<PagerTabStrip> ().Sum (s => s.MeasuredHeight);

		protected override void OnMeasure (int widthMeasureSpec, int heightMeasureSpec)
		{
			SetMeasuredDimension (GetDefaultSize (0, widthMeasureSpec), GetDefaultSize (0, heightMeasureSpec));
			if (MeasuredWidth > 0)
				Populate ();
			int w = MeasureSpec.MakeMeasureSpec (MeasuredWidth - PaddingLeft - PaddingRight, MeasureSpecMode.Exactly);
			foreach (var strip in children.OfType<PagerTabStrip> ())
				strip.Measure (w, MeasureSpec.MakeMeasureSpec (MeasuredHeight, MeasureSpecMode.AtMost));
			int h = MeasureSpec.MakeMeasureSpec (System.Math.Max (0, MeasuredHeight - PaddingTop - PaddingBottom - StripHeight), MeasureSpecMode.Exactly);
			foreach (var c in children.Where (c => !(c is PagerTabStrip)))
				c.Measure (w, h);
		}

		protected override void OnLayout (bool changed, int l, int t, int r, int b)
		{
			int top = PaddingTop;
			foreach (var strip in children.OfType<PagerTabStrip> ()) {
				strip.Layout (PaddingLeft, top, PaddingLeft + strip.MeasuredWidth, top + strip.MeasuredHeight);
				top += strip.MeasuredHeight;
			}
			foreach (var c in children) {
				var page = items.FirstOrDefault (x => adapter.IsViewFromObject (c, x.Item2));
				if (page == null)
					continue;
				int x = PaddingLeft + (page.Item1 - current) * (r - l);
				c.Layout (x, top, x + c.MeasuredWidth, top + c.MeasuredHeight);
			}
		}
	}

	// The pager's title strip: the titles of the current page and its neighbours from the adapter's
	// GetPageTitleFormatted, the current one marked; a touch on a neighbour's title shows its page.
	[Register ("android/support/v4/view/PagerTabStrip", DoNotGenerateAcw = true)]
	public class PagerTabStrip : ViewGroup
	{
		const int Indicator = 4;
		readonly TextView [] titles = new TextView [3];
		ViewPager pager;

		public PagerTabStrip (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			for (int i = 0; i < titles.Length; i++) {
				int offset = i - 1;
				titles [i] = new TextView (context) { Gravity = GravityFlags.Center, TextSize = 18, Alpha = offset == 0 ? 1 : 0.6f, Selected = offset == 0 };
				if (offset != 0)
					titles [i].Click += (sender, e) => pager.CurrentItem += offset;
				AddView (titles [i]);
			}
		}

		internal void Update (ViewPager pager)
		{
			this.pager = pager;
			for (int i = 0; i < titles.Length; i++) {
				int position = pager.CurrentItem + i - 1;
				bool shown = pager.Adapter != null && position >= 0 && position < pager.Adapter.Count;
				titles [i].Text = shown ? pager.Adapter.GetPageTitleFormatted (position)?.ToString () : null;
			}
		}

		protected override void OnMeasure (int widthMeasureSpec, int heightMeasureSpec)
		{
			int h = 0;
			foreach (var t in titles) {
				t.Measure (MeasureSpec.MakeMeasureSpec (0, MeasureSpecMode.Unspecified), MeasureSpec.MakeMeasureSpec (0, MeasureSpecMode.Unspecified));
				h = System.Math.Max (h, t.MeasuredHeight);
			}
			SetMeasuredDimension (GetDefaultSize (0, widthMeasureSpec), ResolveSize (h + 2 * Indicator + PaddingTop + PaddingBottom, heightMeasureSpec));
		}

		protected override void OnLayout (bool changed, int l, int t, int r, int b)
		{
			int w = r - l, top = PaddingTop + Indicator;
			int [] x = { PaddingLeft + 8, (w - titles [1].MeasuredWidth) / 2, w - PaddingRight - 8 - titles [2].MeasuredWidth };
			for (int i = 0; i < titles.Length; i++)
				titles [i].Layout (x [i], top, x [i] + titles [i].MeasuredWidth, top + titles [i].MeasuredHeight);
		}

		protected override void OnDraw (Canvas canvas)
		{
			var current = titles [1];
			canvas.DrawRect (current.Left, Height - Indicator, current.Left + current.Width, Height, new Paint { Color = new Color (0x33, 0xB5, 0xE5) });
		}
	}
}
