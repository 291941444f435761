/*
 * View that requests saving all clocks and is told when that finishes.
 */
using System;

namespace DreamClock.Views
{
	public interface ISaveAllClocksView
	{
		event EventHandler SaveAllClocksActivated;			
		void OnSaveAllComplete ();		
	}
}
