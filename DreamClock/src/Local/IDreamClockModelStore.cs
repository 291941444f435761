/*
 * Persistence contract for clock models and a few app flags. Saves take a completion callback, and
 * both load and save have a variant that names a clock id.
 */
using System;
using DreamClock.Data;

namespace DreamClock.Local
{
	public interface IDreamClockModelStore
	{		
		bool HasPurchasedEmojiPack1 {get; set; }
		
		bool HasSelectedClockElement { get; set; }
		bool ShowWallpaperInConfig { get; set; }
		
		bool HasSeenHelp { get; set; }

		DreamClockModel GetClockModel ();
		DreamClockModel GetClockModel (string clockId);
			
		void SaveClockModel (DreamClockModel model, System.Action completed);	
		void SaveClockModel (DreamClockModel model, string clockId, System.Action completed);	
	}
}
