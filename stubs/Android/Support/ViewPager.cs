// Stand-in for the Android support library v4 (Android.Support.V4.View): ViewPager and PagerAdapter.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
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
			current = System.Math.Clamp (item, 0, adapter.Count - 1);
			if (Width > 0)
				Populate ();
			RequestLayout ();
		}

		void Populate ()
		{
			if (adapter == null)
				return;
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
		}

		protected override void OnMeasure (int widthMeasureSpec, int heightMeasureSpec)
		{
			SetMeasuredDimension (GetDefaultSize (0, widthMeasureSpec), GetDefaultSize (0, heightMeasureSpec));
			if (MeasuredWidth > 0)
				Populate ();
			int w = MeasureSpec.MakeMeasureSpec (MeasuredWidth - PaddingLeft - PaddingRight, MeasureSpecMode.Exactly);
			int h = MeasureSpec.MakeMeasureSpec (MeasuredHeight - PaddingTop - PaddingBottom, MeasureSpecMode.Exactly);
			foreach (var c in children)
				c.Measure (w, h);
		}

		protected override void OnLayout (bool changed, int l, int t, int r, int b)
		{
			foreach (var c in children) {
				var page = items.FirstOrDefault (x => adapter.IsViewFromObject (c, x.Item2));
				if (page == null)
					continue;
				int x = PaddingLeft + (page.Item1 - current) * (r - l);
				c.Layout (x, PaddingTop, x + c.MeasuredWidth, PaddingTop + c.MeasuredHeight);
			}
		}
	}
}
