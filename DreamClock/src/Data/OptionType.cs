/*
 * Kinds of option an editor can report, with None for no kind.
 */
namespace DreamClock.Data
{
	public enum OptionType
	{
		None,
		Animation,
		Color,
		Size,
		Shape,		
	}
}
