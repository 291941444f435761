/*
 * A vertical layout that inflates a matrix view and a highlight view into itself and fades the
 * highlight as the selection changes. The layout resource comes from the fixedLayoutResource XML
 * attribute, or the default if none is given. Child 0 must be a FixedMatrixView and child 1 the
 * highlight view. Both are looked up in OnFinishInflate, so Selected and the matrix accessors need
 * that to have run first.
 */
using Android.Content;
using Android.Widget;
using Android.Util;

namespace DreamClock.Views
{
	public class SelectableFixedMatrix : LinearLayout
	{
		int layout_res = Resource.Layout.layout_selectable_fixed_matrix;

		FixedMatrixView matrix_view;
		Android.Views.View selected_highlight;

		public SelectableFixedMatrix (Context context) : base (context)
		{
			// No XML inflation happens in code-only construction, so OnFinishInflate is called
			// here by hand to bind the children.
			Initialize ();
			OnFinishInflate ();
		}
		
		public SelectableFixedMatrix (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			// Attributes are read before Initialize so the chosen layout resource is the one
			// inflated.
			InitializeAttributes (attrs);
			Initialize ();
		}
		
		public SelectableFixedMatrix (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
		{
			InitializeAttributes (attrs);
			Initialize ();
		}

		public override bool Selected
		{
			get {
				return base.Selected;
			}
			set {
				base.Selected = value;
				// Animates the highlight to fully shown when selected and fully hidden when not.
				selected_highlight.Animate ().Alpha (value ? 1.0f : 0.0f);
			}
		}

		void Initialize ()
		{
			Orientation = Orientation.Vertical;
			Android.Views.LayoutInflater.From (Context).Inflate (layout_res, this, true);
		}

		void InitializeAttributes (IAttributeSet attrs)
		{
			var styled_attributes = Resources.ObtainAttributes (attrs, Resource.Styleable.SelectableFixedMatrix);
			layout_res = styled_attributes.GetResourceId (Resource.Styleable.SelectableFixedMatrix_fixedLayoutResource, layout_res);
			styled_attributes.Recycle ();
		}

		protected override void OnFinishInflate ()
		{
			base.OnFinishInflate ();
			matrix_view = (FixedMatrixView)GetChildAt (0);
			selected_highlight = GetChildAt (1);
			// The highlight starts hidden, which matches the unselected state.
			selected_highlight.Alpha = 0;
		}

		public T GetMatrixView<T> () where T : FixedMatrixView
		{
			// The cast throws if child 0 is not of type T.
			return (T)matrix_view;
		}

		public System.Type GetMatrixViewType ()
		{
			return matrix_view.GetType ();
		}
	}
}
