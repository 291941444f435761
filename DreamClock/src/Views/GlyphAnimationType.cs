/*
 * Animation styles a glyph can use, with None for no animation.
 */
namespace DreamClock.Views
{
	public enum GlyphAnimationType
	{		
		None,		
		Fade,		
		Morph,		
	}
}
