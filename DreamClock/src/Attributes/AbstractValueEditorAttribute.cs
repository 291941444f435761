/*
 * A base for attributes placed on properties: each carries a display name fixed at construction,
 * an element name, and a Value that can be read and replaced later.
 */
using System;

namespace DreamClock.Attributes
{
	[AttributeUsage(AttributeTargets.Property)]
	public abstract class AbstractValueEditorAttribute : Attribute, IValueEditorAttribute
	{
		string display_name;
		public string AssociatedElementName;
		/// <summary>
		/// Starts as null and is only set through the Value property.
		/// </summary>
		object value;

		public string DisplayName
		{
			get {
				return display_name;
			}
		}

		public object Value
		{
			get {
				return value;
			}
			set {
				this.value = value;
			}
		}

		public AbstractValueEditorAttribute(string name)
		{
			display_name = name;
		}
	}
}
