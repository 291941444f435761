/*
 * Forwards the view's save-all event to each managed presenter in order, and gives only the last
 * one a callback that tells the view saving is done. Dispose unhooks the event and drops the
 * presenters.
 */
using System;
using DreamClock.Data;
using DreamClock.Local;
using DreamClock.Views;
using DreamClock.Util;

namespace DreamClock.Presenters
{
	public class DreamClockPresenterController : IDisposable
	{
		ISaveAllClocksView view;
		DreamClockConfigurationPresenter[] managed_presenters;
		
		public DreamClockPresenterController (ISaveAllClocksView view, params DreamClockConfigurationPresenter[] presenters)
		{
			this.view = view;
			this.managed_presenters = presenters;
			
			view.SaveAllClocksActivated += view_SaveAllClocksActivated;
		}

		void view_SaveAllClocksActivated (object sender, EventArgs args)
		{
			// With no presenters the loop does nothing, so OnSaveAllComplete is never called.
			for (int i = 0; i < managed_presenters.Length; i++) {
				Action completed = null;
				if (i == managed_presenters.Length - 1) { // last one
					completed = new Action (view.OnSaveAllComplete);
				}
				managed_presenters [i].SaveModel (completed);	
			};									
		}
		
		public void Dispose ()
		{
			view.SaveAllClocksActivated -= view_SaveAllClocksActivated;
			managed_presenters = null;
		}
	}
}
