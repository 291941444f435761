// Stand-in for the Android platform (Mono.Android): adapters and adapter views (ListView, GridView, Spinner).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public interface IAdapter : IJavaObject
	{
		int Count { get; }
		long GetItemId (int position);
		View GetView (int position, View convertView, ViewGroup parent);
	}

	public interface IListAdapter : IAdapter
	{
	}

	public interface ISpinnerAdapter : IAdapter
	{
		View GetDropDownView (int position, View convertView, ViewGroup parent);
	}

	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
	{
		internal event Action Changed;

		public abstract int Count { get; }
		public abstract View GetView (int position, View convertView, ViewGroup parent);

		/// <summary>
		/// Every BaseAdapter here gets the position as its item id unless it overrides this,
		/// whereas Android's BaseAdapter leaves GetItemId abstract and each subclass must supply
		/// it.
		/// </summary>
		public virtual long GetItemId (int position) => position;
		public virtual View GetDropDownView (int position, View convertView, ViewGroup parent) => GetView (position, convertView, parent);

		public virtual void NotifyDataSetChanged ()
		{
			var h = Changed;
			if (h != null)
				h ();
		}
	}

	public class ArrayAdapter<T> : BaseAdapter
	{
		readonly List<T> objects;
		readonly int resource, field;
		public ArrayAdapter (Context context, int resource, int textViewResourceId) : this (context, resource, textViewResourceId, new T [0]) { }
		public ArrayAdapter (Context context, int resource, T [] objects) : this (context, resource, 0, objects) { }
		public ArrayAdapter (Context context, int resource, int textViewResourceId, T [] objects)
		{
			Context = context;
			this.resource = resource;
			field = textViewResourceId;
			this.objects = new List<T> (objects);
		}

		public Context Context { get; private set; }
		public override int Count => objects.Count;
		public T GetItem (int position) => objects [position];

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			var view = convertView ?? LayoutInflater.From (Context).Inflate (resource, parent, false);
			var text = field == 0 ? (TextView)view : view.FindViewById<TextView> (field);
			// A null item leaves the row's text empty here, where Android's ArrayAdapter calls
			// toString on it and throws a NullPointerException.
			text.Text = objects [position]?.ToString ();
			return view;
		}
	}

	public abstract class AdapterView : ViewGroup
	{
		public const int InvalidPosition = -1;

		IAdapter raw_adapter;
		BaseAdapter observed;
		protected AdapterView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public event EventHandler<ItemClickEventArgs> ItemClick;
		public event EventHandler<ItemSelectedEventArgs> ItemSelected;

		public class ItemClickEventArgs : EventArgs
		{
			/// <summary>
			/// The parent and id arguments are dropped, so these args carry only View and Position,
			/// unlike the Android binding, which also exposes Parent and Id.
			/// </summary>
			public ItemClickEventArgs (AdapterView parent, View view, int position, long id) => (View, Position) = (view, position);

			public View View { get; private set; }
			public int Position { get; private set; }
		}

		public class ItemSelectedEventArgs : ItemClickEventArgs
		{
			public ItemSelectedEventArgs (AdapterView parent, View view, int position, long id) : base (parent, view, position, id) { }
		}

		internal IAdapter RawAdapter {
			get { return raw_adapter; }
			set {
				if (observed != null)
					observed.Changed -= Populate;
				raw_adapter = value;
				observed = value as BaseAdapter;
				if (observed != null)
					observed.Changed += Populate;
				RemoveAllViews ();
				Populate ();
			}
		}

		internal abstract void Populate ();

		public bool PerformItemClick (View view, int position, long id)
		{
			var h = ItemClick;
			if (h == null)
				return false;
			h (this, new ItemClickEventArgs (this, view, position, id));
			return true;
		}

		internal void FireSelected (View view, int position)
		{
			var h = ItemSelected;
			if (h != null)
				h (this, new ItemSelectedEventArgs (this, view, position, raw_adapter.GetItemId (position)));
		}

		public virtual int SelectedItemPosition => InvalidPosition;
	}

	public abstract class AbsListView : AdapterView
	{
		IListAdapter adapter;
		int [] rows = new int [0];
		int down = -1;
		protected AbsListView (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public virtual IListAdapter Adapter {
			get { return adapter; }
			set { adapter = value; RawAdapter = value; }
		}

		internal virtual int Columns => 1;

		/// <summary>
		/// One child is built for every item, and the old child at the same index goes back in as
		/// convertView, whereas Android's ListView inflates only the rows in view and recycles them
		/// as it scrolls; this stub has no scrolling.
		/// </summary>
		internal override void Populate ()
		{
			var old = children.ToList ();
			RemoveAllViews ();
			int n = adapter == null ? 0 : adapter.Count;
			for (int i = 0; i < n; i++)
				AddView (adapter.GetView (i, i < old.Count ? old [i] : null, this));
		}

		protected override void OnMeasure (int widthMeasureSpec, int heightMeasureSpec)
		{
			int cols = Math.Max (1, Columns), pad_w = PaddingLeft + PaddingRight;
			bool unspecified = MeasureSpec.GetMode (widthMeasureSpec) == MeasureSpecMode.Unspecified;
			int col_w = unspecified ? 0 : (MeasureSpec.GetSize (widthMeasureSpec) - pad_w) / cols, max_w = 0;
			rows = new int [(children.Count + cols - 1) / cols];
			for (int i = 0; i < children.Count; i++) {
				var c = children [i];
				var lp = c.LayoutParameters;
				int ws = cols > 1 && !unspecified ? MeasureSpec.MakeMeasureSpec (col_w, MeasureSpecMode.Exactly) : GetChildMeasureSpec (widthMeasureSpec, pad_w, lp.Width);
				c.Measure (ws, lp.Height > 0 ? MeasureSpec.MakeMeasureSpec (lp.Height, MeasureSpecMode.Exactly) : MeasureSpec.MakeMeasureSpec (0, MeasureSpecMode.Unspecified));
				if (c.Visibility != ViewStates.Gone)
					rows [i / cols] = Math.Max (rows [i / cols], c.MeasuredHeight);
				max_w = Math.Max (max_w, c.MeasuredWidth);
			}
			SetMeasuredDimension (unspecified ? max_w * cols + pad_w : MeasureSpec.GetSize (widthMeasureSpec), ResolveSize (rows.Sum () + PaddingTop + PaddingBottom, heightMeasureSpec));
		}

		protected override void OnLayout (bool changed, int l, int t, int r, int b)
		{
			int cols = Math.Max (1, Columns), col_w = (r - l - PaddingLeft - PaddingRight) / cols, y = PaddingTop;
			for (int i = 0; i < children.Count; i++) {
				var c = children [i];
				int x = PaddingLeft + i % cols * col_w;
				c.Layout (x, y, x + c.MeasuredWidth, y + c.MeasuredHeight);
				if (i % cols == cols - 1 || i == children.Count - 1)
					y += rows [i / cols];
			}
		}

		int ChildAt (MotionEvent e)
		{
			for (int i = 0; i < children.Count; i++)
				if (children [i].Hit (e.GetX (), e.GetY ()))
					return i;
			return -1;
		}

		/// <summary>
		/// Only a down and an up on the same child make a click; no scrolling, long press or
		/// selection is handled here, and every event is consumed.
		/// </summary>
		public override bool OnTouchEvent (MotionEvent e)
		{
			if (e.ActionMasked == MotionEventActions.Down)
				down = ChildAt (e);
			else if (e.ActionMasked == MotionEventActions.Up && down >= 0 && down == ChildAt (e))
				PerformItemClick (children [down], down, adapter.GetItemId (down));
			return true;
		}
	}

	public class ListView : AbsListView
	{
		public ListView (Context context, IAttributeSet attrs) : base (context, attrs) { }
	}

	public class GridView : AbsListView
	{
		public GridView (Context context, IAttributeSet attrs) : base (context, attrs) { }

		internal override void ApplyAttributes (XmlAttributeSet a)
		{
			base.ApplyAttributes (a);
			var v = a.Attr ("numColumns");
			if (v != null)
				NumColumns = (int)a.Resources.ParseFloat (v);
		}

		public virtual int NumColumns { get; set; } = 1;

		internal override int Columns => NumColumns;
	}

	public abstract class AbsSpinner : AdapterView
	{
		ISpinnerAdapter adapter;
		int selected = InvalidPosition, notified = InvalidPosition;
		protected AbsSpinner (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public virtual ISpinnerAdapter Adapter {
			get { return adapter; }
			set {
				adapter = value;
				selected = value != null && value.Count > 0 ? 0 : InvalidPosition;
				notified = InvalidPosition;
				RawAdapter = value;
			}
		}

		public override int SelectedItemPosition => selected;

		public void SetSelection (int position)
		{
			if (adapter == null || position < 0 || position >= adapter.Count || position == selected)
				return;
			selected = position;
			Populate ();
		}

		internal override void Populate ()
		{
			var old = GetChildAt (0);
			RemoveAllViews ();
			if (adapter != null && selected >= 0 && selected < adapter.Count)
				AddView (adapter.GetView (selected, old, this));
		}

		protected override void OnMeasure (int widthMeasureSpec, int heightMeasureSpec)
		{
			int w = 0, h = 0;
			var c = GetChildAt (0);
			if (c != null) {
				MeasureChild (c, widthMeasureSpec, heightMeasureSpec);
				w = c.MeasuredWidth;
				h = c.MeasuredHeight;
			}
			SetMeasuredDimension (ResolveSize (w + PaddingLeft + PaddingRight, widthMeasureSpec), ResolveSize (h + PaddingTop + PaddingBottom, heightMeasureSpec));
		}

		protected override void OnLayout (bool changed, int l, int t, int r, int b)
		{
			var c = GetChildAt (0);
			if (c != null)
				c.Layout (PaddingLeft, PaddingTop, PaddingLeft + c.MeasuredWidth, PaddingTop + c.MeasuredHeight);
			if (selected != notified) {
				notified = selected;
				int position = selected;
				Post (() => {
					if (position >= 0 && adapter != null)
						FireSelected (GetChildAt (0), position);
				});
			}
		}
	}

	public class Spinner : AbsSpinner
	{
		public Spinner (Context context, IAttributeSet attrs) : base (context, attrs) => Clickable = true;

		public override bool PerformClick ()
		{
			if (base.PerformClick () || Adapter == null)
				return true;
			StandIn.Device.Current.ShowPopup (new DropDown (this));
			return true;
		}
	}

	// The spinner's drop-down, a popup over the window: the adapter's GetDropDownView rows below the spinner.
	// A row picks its item and closes it; a touch outside closes it.
	internal class DropDown : FrameLayout
	{
		internal readonly Spinner Spinner;
		internal readonly ListView List;

		internal DropDown (Spinner spinner) : base (spinner.Context)
		{
			Spinner = spinner;
			List = new ListView (spinner.Context, null) { Adapter = new Rows (spinner.Adapter) };
			int x = 0, y = spinner.Height;
			for (View v = spinner; v != null; v = v.Parent as View) {
				x += v.Left + (int)v.TranslationX;
				y += v.Top + (int)v.TranslationY;
			}
			var lp = new LayoutParams (spinner.Width, LayoutParams.WrapContent);
			lp.SetMargins (x, y, 0, 0);
			AddView (List, lp);
			List.ItemClick += (sender, e) => {
				StandIn.Device.Current.DismissPopup (this);
				spinner.SetSelection (e.Position);
			};
			Click += (sender, e) => StandIn.Device.Current.DismissPopup (this);
		}

		class Rows : BaseAdapter
		{
			readonly ISpinnerAdapter adapter;

			public Rows (ISpinnerAdapter adapter) => this.adapter = adapter;

			public override int Count => adapter.Count;
			public override long GetItemId (int position) => adapter.GetItemId (position);
			public override View GetView (int position, View convertView, ViewGroup parent) => adapter.GetDropDownView (position, convertView, parent);
		}
	}
}
