/*
 * Clock view contract that raises events when the selected digits, colons or date change, and
 * reports which time elements are selected. It exposes display flags, per-element arrays of size,
 * shape, color and animation for the time, and single values for the date. Edit mode and the clear
 * and select methods control selection.
 */
using System;
using DreamClock.Data;

namespace DreamClock.Views
{
	public interface IDreamClockView
	{		
		event EventHandler<ElementActivatedArgs> SelectedDigitPositionsChanged;
		event EventHandler<ElementActivatedArgs> SelectedColonPositionsChanged;
		event EventHandler<ElementActivatedArgs> DateActivated;
		
		bool EditMode {get; set;}
					
		bool[] TimeElementSelectionStates { get; }		
		bool HasSelectedTimeElements { get; }
		int SelectedTimeElementsCount { get; }
		int FirstSelectedTimeElementIndex { get; }
		bool IsDateSelected { get; }
		
		bool DisplaySeconds { get; set; }
		bool DisplayColons { get; set; }
		bool BlinkColons { get; set; }
		bool DisplayDate { get; set; }
		
		bool Is24Hour { get; set; } 
		bool UseShadow { get; set; }
		
		int[] TimeSizes { get; set; }
		CellShape[] TimeShapes { get; set; }
		int[] TimeColors { get; set; }
		GlyphAnimationType[] TimeAnimations { get; set; }
			
		int DateSize { get; set; }
		CellShape DateShape { get; set; }
		int DateColor { get; set; }
		GlyphAnimationType DateAnimation { get; set; }
		
		void ClearAllSelections ();
		void SelectAllTimeElements ();
		void ClearTimeElementSelections ();
		void ClearDateSelection ();
	}
}
