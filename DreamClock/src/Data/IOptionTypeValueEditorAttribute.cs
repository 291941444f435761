/*
 * Editable option that also reports which kind of option it is.
 */
using System;

namespace DreamClock.Data
{		
	public interface IOptionTypeValueEditorAttribute : Attributes.IValueEditorAttribute
	{
		OptionType Type { get; }	
	}
}
