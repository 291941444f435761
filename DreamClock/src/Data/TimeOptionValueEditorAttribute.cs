/*
 * Value-editor attribute that also records which option (color, size, shape or animation) it
 * edits, fixed at construction.
 */
using DreamClock.Attributes;

namespace DreamClock.Data
{
	public class TimeOptionValueEditorAttribute : AbstractValueEditorAttribute, IOptionTypeValueEditorAttribute
	{
		OptionType type;

		public OptionType Type
		{
			get {
				return type;
			}
		}

		public TimeOptionValueEditorAttribute (string name, OptionType type) : base (name)
		{
			this.type = type;
		}
	}
}
