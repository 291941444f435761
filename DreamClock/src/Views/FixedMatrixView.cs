/*
 * Custom view that draws a grid of identical cells, each on or off, with one tinted drawable. Its
 * size and look come from XML attributes or setters. ShowCells swaps in a new on/off pattern and,
 * when the grid size stays the same, animates the change by stepping a shared progress value from
 * 0 to 1 on the view's message queue. OnDraw scales or fades only the cells whose state differs
 * between the old pattern and the new one.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;

namespace DreamClock.Views
{
	public class FixedMatrixView : View
	{
		/// <summary>
		/// With steps of 0.1, an animation takes about ten steps, so roughly 300 ms plus frame
		/// delays.
		/// </summary>
		const int ANIMATION_STEP_MILLIS = 30;

		int cols = 3;
		int rows = 5;
		int cell_width;
		int cell_height;
		int cell_padding;
		Color cell_color = Color.White;
		Drawable cell_drawable;
		bool[] cells;
		bool[] previous_cells;
		GlyphAnimationType animation;
		/// <summary>
		/// A value of 1 means no transition is running, so OnDraw shows the new pattern fully.
		/// </summary>
		float progress = 1;
		bool animating;

		public FixedMatrixView (Context context) : base (context)
		{
			Initialize (null);
		}

		public FixedMatrixView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			Initialize (attrs);
		}

		void Initialize (IAttributeSet attrs)
		{
			// Defaults are square cells of the default size, no padding, white, the circle
			// drawable and a 3-by-5 grid.
			cell_width = cell_height = Resources.GetDimensionPixelSize (Resource.Dimension.dreamclock_default_cell_size);
			int layout = 0, drawable = Resource.Drawable.ic_digit_circle;
			if (attrs != null) {
				var a = Resources.ObtainAttributes (attrs, Resource.Styleable.FixedMatrixView);
				cell_width = a.GetDimensionPixelSize (Resource.Styleable.FixedMatrixView_cellWidth, cell_width);
				cell_height = a.GetDimensionPixelSize (Resource.Styleable.FixedMatrixView_cellHeight, cell_height);
				rows = a.GetInt (Resource.Styleable.FixedMatrixView_rowCount, rows);
				cols = a.GetInt (Resource.Styleable.FixedMatrixView_colCount, cols);
				cell_padding = a.GetDimensionPixelSize (Resource.Styleable.FixedMatrixView_cellPadding, cell_padding);
				cell_color = a.GetColor (Resource.Styleable.FixedMatrixView_cellColor, cell_color.ToArgb ());
				layout = a.GetResourceId (Resource.Styleable.FixedMatrixView_cellLayout, 0);
				drawable = a.GetResourceId (Resource.Styleable.FixedMatrixView_cellDrawable, drawable);
				a.Recycle ();
			}
			// A cell layout takes precedence over a cell drawable, and only its background
			// drawable is used.
			if (layout != 0)
				SetCellLayout (layout);
			else
				SetCellDrawableResource (drawable);
		}

		public void SetCellDrawable (Drawable drawable)
		{
			// Mutated so the color filter set next changes only this view's copy of the drawable.
			cell_drawable = drawable.Mutate ();
			SetCellColor (cell_color);
		}

		public void SetCellDrawableResource (int resource)
		{
			SetCellDrawable (Resources.GetDrawable (resource));
		}

		public void SetCellLayout (int layout)
		{
			SetCellDrawable (LayoutInflater.From (Context).Inflate (layout, null).Background);
		}

		public void SetCellColor (Color color)
		{
			cell_color = color;
			// The filter uses the color without its alpha; OnDraw applies alpha per cell from the
			// stored color.
			cell_drawable.SetColorFilter (new Color (color.R, color.G, color.B), PorterDuff.Mode.SrcIn);
			Invalidate ();
		}

		public void SetCellDimensions (int width, int height)
		{
			if (width == cell_width && height == cell_height)
				return;
			cell_width = width;
			cell_height = height;
			RequestLayout ();
			Invalidate ();
		}

		protected bool[] Cells
		{
			get {
				return cells;
			}
		}

		protected void ShowCells (bool[] newCells, int newCols, int newRows, GlyphAnimationType animationType)
		{
			// An identical pattern at the same size is ignored, so a running animation is not
			// restarted.
			bool same_size = newCols == cols && newRows == rows;
			if (same_size && cells != null && cells.SequenceEqual (newCells))
				return;
			// Animation needs a previous pattern of the same size; the first pattern or a size
			// change is shown at once.
			bool animate = animationType != GlyphAnimationType.None && same_size && cells != null;
			previous_cells = animate ? cells : null;
			cells = newCells;
			animation = animationType;
			progress = animate ? 0 : 1;
			if (!same_size) {
				cols = newCols;
				rows = newRows;
				RequestLayout ();
			}
			// Only one chain of steps runs at a time; a new pattern during an animation resets
			// progress to 0, and the running chain carries on from there.
			if (animate && !animating) {
				animating = true;
				PostDelayed (AnimationStep, ANIMATION_STEP_MILLIS);
			}
			Invalidate ();
		}

		void AnimationStep ()
		{
			// Capped at 1 so float rounding cannot leave progress just past the end.
			progress = Math.Min (1, progress + 0.1f);
			animating = progress < 1;
			if (animating)
				PostDelayed (AnimationStep, ANIMATION_STEP_MILLIS);
			Invalidate ();
		}

		protected override void OnMeasure (int widthMeasureSpec, int heightMeasureSpec)
		{
			// E.g. 3 columns of 20 px with 4 px between them and no view padding measure 3*20 +
			// 2*4 = 68 px wide; the measure specs are not consulted.
			SetMeasuredDimension (PaddingLeft + PaddingRight + cols * cell_width + (cols - 1) * cell_padding,
				PaddingTop + PaddingBottom + rows * cell_height + (rows - 1) * cell_padding);
		}

		protected override void OnDraw (Canvas canvas)
		{
			cell_drawable.SetBounds (0, 0, cell_width, cell_height);
			for (int i = 0; i < cols * rows; i++) {
				// With no pattern set, every cell is drawn lit.
				bool on = cells == null || cells [i];
				bool was = previous_cells == null ? on : previous_cells [i];
				float shown = on ? 1 : 0;
				// Only changed cells follow progress: a cell turning on shows at progress, one
				// turning off at 1 - progress, so at 0.3 they show at 0.3 and 0.7.
				if (on != was)
					shown = on ? progress : 1 - progress;
				if (shown <= 0)
					continue;
				// Morph scales the cell about its center and Fade lowers its alpha; any other type
				// draws visible cells at full size and opacity.
				float scale = animation == GlyphAnimationType.Morph ? shown : 1;
				float alpha = animation == GlyphAnimationType.Fade ? shown : 1;
				canvas.Save ();
				// Moves to the cell's center so scaling shrinks it in place; cell i sits at column
				// i % cols and row i / cols.
				canvas.Translate (PaddingLeft + (i % cols) * (cell_width + cell_padding) + cell_width / 2f,
					PaddingTop + (i / cols) * (cell_height + cell_padding) + cell_height / 2f);
				canvas.Scale (scale, scale);
				canvas.Translate (-cell_width / 2f, -cell_height / 2f);
				cell_drawable.SetAlpha ((int)(cell_color.A * alpha));
				cell_drawable.Draw (canvas);
				canvas.Restore ();
			}
		}
	}
}
