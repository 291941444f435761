// Stand-in for the Android platform (Mono.Android): Android.Views View and ViewGroup (measure, layout, draw, touch).
using System;
using System.Collections.Generic;
using Android.Animation;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Java.Lang;

namespace Android.Views
{
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

	public enum MeasureSpecMode { Unspecified = 0, Exactly = 1073741824, AtMost = -2147483648 }

	[Flags]
	public enum GravityFlags
	{
		CenterHorizontal = 1, Left = 3,
		CenterVertical = 16, Top = 48, Bottom = 80,
		Center = 17, Start = 8388611,
	}

	public interface IViewParent : IJavaObject
	{
		IViewParent Parent { get; }
		void RequestLayout ();
	}

	public class View : Java.Lang.Object
	{
		Context context;
		internal ViewGroup parent;
		ViewGroup.LayoutParams layout_params;
		int left, top, right, bottom, measured_width, measured_height;
		int padding_left, padding_top, padding_right, padding_bottom;
		ViewStates visibility;
		Drawable background;
		ViewPropertyAnimator animator;
		EventHandler click;
		bool window_root, traversal_pending, in_traversal;
		int window_width, window_height;

		public View (Context context) => this.context = context;

		public View (Context context, IAttributeSet attrs) : this (context)
		{
			if (attrs != null)
				ApplyAttributes ((XmlAttributeSet)attrs);
		}

		public View (Context context, IAttributeSet attrs, int defStyle) : this (context, attrs) { }
		protected View (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		internal void InitInflated (Context context, IAttributeSet attrs)
		{
			if (this.context != null)
				return;
			this.context = context;
			ApplyAttributes ((XmlAttributeSet)attrs);
		}

		internal virtual void ApplyAttributes (XmlAttributeSet a)
		{
			var res = a.Resources;
			string v;
			if ((v = a.Attr ("id")) != null)
				Id = res.IdOf (v);
			if ((v = a.Attr ("background")) != null)
				background = res.ParseDrawable (v);
			if ((v = a.Attr ("visibility")) != null)
				visibility = v == "gone" ? ViewStates.Gone : v == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
			if ((v = a.Attr ("alpha")) != null)
				Alpha = res.ParseFloat (v);
			if ((v = a.Attr ("enabled")) != null)
				Enabled = res.ParseBool (v);
			int p = a.Dimension ("padding", 0);
			padding_left = a.Dimension ("paddingLeft", p);
			padding_top = a.Dimension ("paddingTop", p);
			padding_right = a.Dimension ("paddingRight", p);
			padding_bottom = a.Dimension ("paddingBottom", p);
		}

		internal object JavaPeer => Handle == IntPtr.Zero ? null : JNIEnv.GetJavaObject (Handle);
		public Context Context => context;
		public Resources Resources => context != null ? context.Resources : Resources.App;
		public virtual int Id { get; set; }
		public IViewParent Parent => parent;

		public ViewGroup.LayoutParams LayoutParameters {
			get { return layout_params; }
			set { layout_params = value; RequestLayout (); }
		}

		public ViewStates Visibility {
			get { return visibility; }
			set {
				if (visibility != value) {
					visibility = value;
					RequestLayout ();
				}
			}
		}

		public float Alpha { get; set; } = 1;
		public float TranslationX { get; set; }
		public float TranslationY { get; set; }
		public float ScaleX { get; set; } = 1;
		public float ScaleY { get; set; } = 1;
		public float X { get => left + TranslationX; set => TranslationX = value - left; }
		public float Y { get => top + TranslationY; set => TranslationY = value - top; }
		public int Left => left;
		public int Top => top;
		public int Bottom => bottom;
		public int Width => right - left;
		public int Height => bottom - top;
		public int MeasuredWidth => measured_width;
		public int MeasuredHeight => measured_height;
		public int PaddingLeft => padding_left;
		public int PaddingTop => padding_top;
		public int PaddingRight => padding_right;
		public int PaddingBottom => padding_bottom;
		public bool Clickable { get; set; }
		public virtual bool Pressed { get; set; }
		public virtual bool Enabled { get; set; } = true;
		public virtual bool Selected { get; set; }
		public virtual bool Activated { get; set; }
		public Drawable Background { get => background; set => background = value; }

		public void SetBackgroundDrawable (Drawable d) => background = d;
		public void SetBackgroundColor (Color color) => background = new ColorDrawable (color);

		public event EventHandler Click {
			add { Clickable = true; click += value; }
			remove { click -= value; }
		}

		public virtual bool PerformClick ()
		{
			click?.Invoke (this, EventArgs.Empty);
			return click != null;
		}

		public static class MeasureSpec
		{
			public static int MakeMeasureSpec (int size, MeasureSpecMode mode) => (size & 0x3FFFFFFF) | (int)mode;
			public static MeasureSpecMode GetMode (int measureSpec) => (MeasureSpecMode)(measureSpec & unchecked ((int)0xC0000000));
			public static int GetSize (int measureSpec) => measureSpec & 0x3FFFFFFF;
		}

		public static int GetDefaultSize (int size, int measureSpec) => MeasureSpec.GetMode (measureSpec) == MeasureSpecMode.Unspecified ? size : MeasureSpec.GetSize (measureSpec);

		public static int ResolveSize (int size, int measureSpec)
		{
			var mode = MeasureSpec.GetMode (measureSpec);
			return mode == MeasureSpecMode.Unspecified ? size : mode == MeasureSpecMode.Exactly ? MeasureSpec.GetSize (measureSpec) : System.Math.Min (size, MeasureSpec.GetSize (measureSpec));
		}

		/// <summary>
		/// Only the background's intrinsic size counts here. Android also takes the view's
		/// minWidth/minHeight into account.
		/// </summary>
		protected int SuggestedMinimumWidth => background == null ? 0 : System.Math.Max (0, background.IntrinsicWidth);
		protected int SuggestedMinimumHeight => background == null ? 0 : System.Math.Max (0, background.IntrinsicHeight);
		/// <summary>
		/// OnMeasure runs on every call here. Android's Measure skips it when the specs are
		/// unchanged and no layout has been requested.
		/// </summary>
		public void Measure (int widthMeasureSpec, int heightMeasureSpec) => OnMeasure (widthMeasureSpec, heightMeasureSpec);

		protected virtual void OnMeasure (int widthMeasureSpec, int heightMeasureSpec)
		{
			var java = JavaPeer;
			if (java != null) {
				JNIEnv.Invoke (java, "onMeasure", widthMeasureSpec, heightMeasureSpec);
				SetMeasuredDimension (Convert.ToInt32 (JNIEnv.Invoke (java, "getMeasuredWidth")), Convert.ToInt32 (JNIEnv.Invoke (java, "getMeasuredHeight")));
				return;
			}
			SetMeasuredDimension (GetDefaultSize (SuggestedMinimumWidth, widthMeasureSpec), GetDefaultSize (SuggestedMinimumHeight, heightMeasureSpec));
		}

		protected void SetMeasuredDimension (int measuredWidth, int measuredHeight) => (measured_width, measured_height) = (measuredWidth, measuredHeight);

		/// <summary>
		/// OnLayout is called even when the bounds are unchanged. Android calls it only when the
		/// frame changed or a layout was requested.
		/// </summary>
		public void Layout (int l, int t, int r, int b)
		{
			int old_w = Width, old_h = Height;
			bool changed = l != left || t != top || r != right || b != bottom;
			(left, top, right, bottom) = (l, t, r, b);
			if (old_w != Width || old_h != Height)
				OnSizeChanged (Width, Height, old_w, old_h);
			OnLayout (changed, l, t, r, b);
		}

		protected virtual void OnLayout (bool changed, int left, int top, int right, int bottom) { }

		protected virtual void OnSizeChanged (int w, int h, int oldw, int oldh)
		{
			var java = JavaPeer;
			if (java != null)
				JNIEnv.Invoke (java, "onSizeChanged", w, h, oldw, oldh);
		}

		public virtual void RequestLayout ()
		{
			if (parent != null)
				parent.RequestLayout ();
			else if (window_root && !traversal_pending && !in_traversal) {
				traversal_pending = true;
				Looper.MainLooper.Post (PerformTraversal, 0);
			}
		}

		internal void AttachToWindow (int width, int height)
		{
			(window_root, window_width, window_height) = (true, width, height);
			PerformTraversal ();
		}

		internal void DetachFromWindow () => window_root = false;

		internal void PerformTraversal ()
		{
			traversal_pending = false;
			if (!window_root)
				return;
			in_traversal = true;
			try {
				Measure (MeasureSpec.MakeMeasureSpec (window_width, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec (window_height, MeasureSpecMode.Exactly));
				Layout (0, 0, window_width, window_height);
			} finally {
				in_traversal = false;
			}
		}

		/// <summary>
		/// This does nothing here. Android schedules a redraw of the view.
		/// </summary>
		public void Invalidate () { }

		public virtual void Draw (Canvas canvas)
		{
			if (background != null) {
				background.SetBounds (0, 0, Width, Height);
				background.Draw (canvas);
			}
			OnDraw (canvas);
			DispatchDraw (canvas);
		}

		protected virtual void OnDraw (Canvas canvas)
		{
			var java = JavaPeer;
			if (java != null)
				JNIEnv.Invoke (java, "onDraw", canvas);
		}

		protected virtual void DispatchDraw (Canvas canvas) { }

		/// <summary>
		/// The hit test uses only position and translation and ignores ScaleX/ScaleY. Android maps
		/// the touch point through the view's full transform, scale included.
		/// </summary>
		internal bool Hit (float x, float y)
		{
			float l = left + TranslationX, t = top + TranslationY;
			return visibility == ViewStates.Visible && x >= l && x < l + Width && y >= t && y < t + Height;
		}

		public virtual bool DispatchTouchEvent (MotionEvent e) => Enabled ? OnTouchEvent (e) : Clickable;

		public virtual bool OnTouchEvent (MotionEvent e)
		{
			var java = JavaPeer;
			if (java != null)
				return (bool)JNIEnv.Invoke (java, "onTouchEvent", e);
			if (!Clickable)
				return false;
			var a = e.ActionMasked;
			bool was = Pressed, inside = e.GetX () >= 0 && e.GetY () >= 0 && e.GetX () < Width && e.GetY () < Height;
			Pressed = a == MotionEventActions.Down || a == MotionEventActions.Move && was && inside;
			if (a == MotionEventActions.Up && was)
				PerformClick ();
			return true;
		}

		public bool Post (Action action) => PostDelayed (action, 0);

		/// <summary>
		/// The action always goes straight onto the main looper. Android holds actions posted to a
		/// detached view until the view is attached to a window.
		/// </summary>
		public bool PostDelayed (Action action, long delayMillis)
		{
			Looper.MainLooper.Post (action, delayMillis);
			return true;
		}

		public bool RemoveCallbacks (Action action) => Looper.MainLooper.Remove (action);

		public ViewPropertyAnimator Animate () => animator ?? (animator = new ViewPropertyAnimator (this));
		internal bool Sliding => animator != null && animator.Sliding;

		public void StartAnimation (Android.Views.Animations.Animation animation) => animation.Start (this);

		public View FindViewById (int id) => FindViewTraversal (id);
		public T FindViewById<T> (int id) where T : View => (T)FindViewTraversal (id);
		internal virtual View FindViewTraversal (int id) => id == Id ? this : null;
		public static View Inflate (Context context, int resource, ViewGroup root) => LayoutInflater.From (context).Inflate (resource, root);
		protected virtual void OnFinishInflate () { }
		internal void FinishInflate () => OnFinishInflate ();
	}

	public abstract class ViewGroup : View, IViewParent
	{
		internal readonly List<View> children = new List<View> ();
		View touch_target;
		public ViewGroup (Context context) : base (context) { }
		public ViewGroup (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public ViewGroup (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }

		public LayoutTransition LayoutTransition { get; set; }
		public int ChildCount => children.Count;
		public View GetChildAt (int index) => index >= 0 && index < children.Count ? children [index] : null;
		public void AddView (View child) => AddView (child, -1);
		public void AddView (View child, int index) => AddView (child, index, child.LayoutParameters ?? GenerateDefaultLayoutParams ());
		public void AddView (View child, LayoutParams @params) => AddView (child, -1, @params);

		public virtual void AddView (View child, int index, LayoutParams @params)
		{
			if (child.parent != null)
				throw new IllegalStateException ("The specified child already has a parent. You must call removeView() on the child's parent first.");
			child.LayoutParameters = CheckLayoutParams (@params) ? @params : GenerateLayoutParams (@params);
			child.parent = this;
			children.Insert (index < 0 ? children.Count : index, child);
			RequestLayout ();
		}

		public virtual void RemoveView (View view)
		{
			if (children.Remove (view)) {
				view.parent = null;
				if (touch_target == view)
					touch_target = null;
				RequestLayout ();
			}
		}

		public virtual void RemoveAllViews ()
		{
			while (children.Count > 0)
				RemoveView (children [children.Count - 1]);
		}

		protected virtual LayoutParams GenerateDefaultLayoutParams () => new LayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent);
		public virtual LayoutParams GenerateLayoutParams (IAttributeSet attrs) => new LayoutParams (Context, attrs);
		protected virtual LayoutParams GenerateLayoutParams (LayoutParams p) => p;
		protected virtual bool CheckLayoutParams (LayoutParams p) => p != null;

		internal override View FindViewTraversal (int id)
		{
			if (id == Id)
				return this;
			foreach (var c in children) {
				var v = c.FindViewTraversal (id);
				if (v != null)
					return v;
			}
			return null;
		}

		public static int GetChildMeasureSpec (int spec, int padding, int childDimension)
		{
			var mode = MeasureSpec.GetMode (spec);
			int size = System.Math.Max (0, MeasureSpec.GetSize (spec) - padding);
			if (childDimension >= 0)
				return MeasureSpec.MakeMeasureSpec (childDimension, MeasureSpecMode.Exactly);
			if (childDimension == LayoutParams.MatchParent)
				return mode == MeasureSpecMode.Unspecified ? MeasureSpec.MakeMeasureSpec (0, mode) : MeasureSpec.MakeMeasureSpec (size, mode);
			return MeasureSpec.MakeMeasureSpec (mode == MeasureSpecMode.Unspecified ? 0 : size, mode == MeasureSpecMode.Unspecified ? mode : MeasureSpecMode.AtMost);
		}

		protected void MeasureChild (View child, int parentWidthMeasureSpec, int parentHeightMeasureSpec)
		{
			var lp = child.LayoutParameters;
			child.Measure (GetChildMeasureSpec (parentWidthMeasureSpec, PaddingLeft + PaddingRight, lp.Width),
				GetChildMeasureSpec (parentHeightMeasureSpec, PaddingTop + PaddingBottom, lp.Height));
		}

		protected virtual void MeasureChildWithMargins (View child, int parentWidthMeasureSpec, int widthUsed, int parentHeightMeasureSpec, int heightUsed)
		{
			var lp = (MarginLayoutParams)child.LayoutParameters;
			child.Measure (GetChildMeasureSpec (parentWidthMeasureSpec, PaddingLeft + PaddingRight + lp.LeftMargin + lp.RightMargin + widthUsed, lp.Width),
				GetChildMeasureSpec (parentHeightMeasureSpec, PaddingTop + PaddingBottom + lp.TopMargin + lp.BottomMargin + heightUsed, lp.Height));
		}

		protected override void DispatchDraw (Canvas canvas)
		{
			for (int i = 0; i < children.Count; i++)
				if (children [i].Visibility == ViewStates.Visible)
					DrawChild (canvas, children [i], 0);
		}

		protected virtual bool DrawChild (Canvas canvas, View child, long drawingTime)
		{
			if (child.Alpha <= 0)
				return false;
			int save = canvas.Save ();
			canvas.Translate (child.Left + child.TranslationX, child.Top + child.TranslationY);
			if (child.ScaleX != 1 || child.ScaleY != 1)
				canvas.Scale (child.ScaleX, child.ScaleY, child.Width / 2f, child.Height / 2f);
			canvas.ClipRect (0, 0, child.Width, child.Height);
			if (child.Alpha < 1)
				canvas.SaveLayerAlpha (child.Alpha);
			child.Draw (canvas);
			canvas.RestoreToCount (save);
			return false;
		}

		public virtual bool OnInterceptTouchEvent (MotionEvent ev) => false;

		/// <summary>
		/// Only the child's position and translation are undone here, not its scale. Android
		/// applies the inverse of the child's whole transform to the event.
		/// </summary>
		bool DispatchTo (View child, MotionEvent e)
		{
			float dx = child.Left + child.TranslationX, dy = child.Top + child.TranslationY;
			e.OffsetLocation (-dx, -dy);
			bool handled = child.DispatchTouchEvent (e);
			e.OffsetLocation (dx, dy);
			return handled;
		}

		public override bool DispatchTouchEvent (MotionEvent e)
		{
			var action = e.ActionMasked;
			if (action == MotionEventActions.Down) {
				touch_target = null;
				if (!OnInterceptTouchEvent (e)) {
					for (int i = children.Count - 1; i >= 0; i--) {
						var c = children [i];
						if (c.Hit (e.GetX (), e.GetY ()) && DispatchTo (c, e)) {
							touch_target = c;
							break;
						}
					}
				}
				return touch_target != null || base.DispatchTouchEvent (e);
			}
			if (touch_target == null)
				return base.DispatchTouchEvent (e);
			var target = touch_target;
			if (action == MotionEventActions.Up || action == MotionEventActions.Cancel)
				touch_target = null;
			else if (OnInterceptTouchEvent (e)) {
				touch_target = null;
				var cancel = MotionEvent.Obtain (e.DownTime, e.EventTime, MotionEventActions.Cancel, e.GetX (), e.GetY (), 0);
				DispatchTo (target, cancel);
				return true;
			}
			return DispatchTo (target, e);
		}

		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1, WrapContent = -2;

			public int Width { get; set; }
			public int Height { get; set; }

			public LayoutParams (int width, int height) => (Width, Height) = (width, height);
			public LayoutParams (LayoutParams source) : this (source.Width, source.Height) { }

			public LayoutParams (Context c, IAttributeSet attrs)
			{
				var a = (XmlAttributeSet)attrs;
				Width = a.LayoutSize ("layout_width");
				Height = a.LayoutSize ("layout_height");
			}
		}

		public class MarginLayoutParams : LayoutParams
		{
			public int LeftMargin { get; set; }
			public int TopMargin { get; set; }
			public int RightMargin { get; set; }
			public int BottomMargin { get; set; }

			public MarginLayoutParams (int width, int height) : base (width, height) { }

			public MarginLayoutParams (LayoutParams source) : base (source)
			{
				var m = source as MarginLayoutParams;
				if (m != null)
					SetMargins (m.LeftMargin, m.TopMargin, m.RightMargin, m.BottomMargin);
			}

			public MarginLayoutParams (Context c, IAttributeSet attrs) : base (c, attrs)
			{
				var a = (XmlAttributeSet)attrs;
				int m = a.Dimension ("layout_margin", 0);
				SetMargins (a.Dimension ("layout_marginLeft", m), a.Dimension ("layout_marginTop", m), a.Dimension ("layout_marginRight", m), a.Dimension ("layout_marginBottom", m));
			}

			public void SetMargins (int left, int top, int right, int bottom) => (LeftMargin, TopMargin, RightMargin, BottomMargin) = (left, top, right, bottom);
		}
	}
}
