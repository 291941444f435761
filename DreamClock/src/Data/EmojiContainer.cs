/*
 * Ordered emoji strings; an entry's index plus the emoji shape base gives its shape value.
 */
namespace DreamClock.Data
{
	public static class EmojiContainer
	{
		public static readonly string[] EMOJIS = {
			"\U0001F600", "\U0001F60E", "\U0001F60D", "\U0001F47B", "\U0001F431", "\U0001F436",
			"\U0001F34E", "\U0001F355", "\u2B50", "\u2764", "\U0001F525", "\U0001F680"
		};
	}
}
