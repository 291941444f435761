/*
 * Event payloads passed from the clock and configuration views to the presenter: selection state,
 * the chosen option editor, automatically chosen colors and save flags.
 */
using System;
using DreamClock.Attributes;
using DreamClock.Data;

namespace DreamClock.Views
{
	public class ElementActivatedArgs : EventArgs
	{
		public bool IsSelected { get; set; }
	}

	public class DreamClockGlobalOptionActivatedArgs : EventArgs
	{
		public ValueEditorAttribute ValueEditor { get; set; }
	}

	public class DreamClockDigitOptionActivatedArgs : EventArgs
	{
		public IOptionTypeValueEditorAttribute ValueEditor { get; set; }
	}

	public class AutoDreamColorCompletedArgs : EventArgs
	{
		public int[] TimeColors { get; set; }
		public int DateColor { get; set; }
	}

	public class SaveActivatedArgs : EventArgs
	{
		/// <summary>
		/// Passed back to the view's save-complete callback once the model is stored.
		/// </summary>
		public bool ExitAfterSave { get; set; }
		public string ClockModelId { get; set; }
	}
}
