/*
 * Contract for an editable option with a mutable value and a display name.
 */
using System;
using Android.Content;
using Android.Preferences;

namespace DreamClock.Attributes
{
	public interface IValueEditorAttribute
	{	
		object Value { get; set; }
		String DisplayName { get; }		
	}
}
