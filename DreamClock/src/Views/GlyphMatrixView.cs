/*
 * Exposes the matrix's protected cell pattern and its ShowCells method as a public glyph API.
 */
using Android.Content;
using Android.Util;

namespace DreamClock.Views
{
	public class GlyphMatrixView : FixedMatrixView
	{
		public GlyphMatrixView (Context context) : base (context)
		{
		}

		public GlyphMatrixView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		public GlyphAnimationType GlyphAnimationType { get; set; }

		public bool[] GlyphDefinition
		{
			get {
				// Returns the current pattern array itself, or null before any glyph has been set.
				return Cells;
			}
		}

		public void SetGlyphDefinition (bool[] cells, int cols, int rows, GlyphAnimationType animationType)
		{
			ShowCells (cells, cols, rows, animationType);
		}
	}
}
