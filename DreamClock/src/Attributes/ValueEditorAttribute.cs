/*
 * Concrete value-editor attribute that hands its display name straight to the shared base.
 */
namespace DreamClock.Attributes
{
	public class ValueEditorAttribute : AbstractValueEditorAttribute
	{
		public ValueEditorAttribute (string name) : base (name)
		{
		}
	}
}
