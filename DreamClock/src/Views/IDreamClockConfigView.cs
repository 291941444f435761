/*
 * Contract for the clock configuration screen. The view raises events for option, digit option,
 * wallpaper, select-all, deselect-all, color filter, auto color and save actions. The caller fills
 * its option arrays and its available shapes and animations, and pushes initial color, size, shape
 * and animation values. It then calls back with warnings, the emoji pack upsell, purchase
 * completion and the outcome of a save.
 */
using System;
using DreamClock.Attributes;
using DreamClock.Data;
using DreamClock.Views;

namespace DreamClock.Views
{
	public interface IDreamClockConfigView
	{		
		event EventHandler<DreamClockGlobalOptionActivatedArgs> DreamClockOptionActivated;
		event EventHandler<DreamClockDigitOptionActivatedArgs> DreamClockDigitOptionActivated;

		event EventHandler WallpaperActivated;				
		event EventHandler	DeselectAllActivated;
		event EventHandler	SelectAllActivated;
		event EventHandler	EnableColorFilterActivated;
		event EventHandler<AutoDreamColorCompletedArgs> AutoDreamColorCompleted;
		
		event EventHandler<SaveActivatedArgs> SaveActivated;
		
		ValueEditorAttribute[] GlobalOptions {get; set;}	
		IOptionTypeValueEditorAttribute[] DigitOptions {get; set;}
		IOptionTypeValueEditorAttribute[] DateOptions { get; set; }
		
		ValueEditorAttribute[] DreamOptions { get; set; }
		ValueEditorAttribute[] NotificationOptions { get; set; }
		
		CellShape[] AvailableDigitShapes { get; set; }
		GlyphAnimationType[] AvailableAnimations { get; set; }
		
		void ShowTimeOptionHeader (bool show);		
		void ShowDateOptionHeader (bool showHint);
		
		void SetShowWallpaper (bool show);
		
		void SetInitialColorPickerColor (int color);
		void SetInitialSize (int size);
		void SetInitialShape (CellShape shape);
		void SetInitialAnimation (int animation);
		
		void ResetColorFilter ();		

		void ShowNotificationSettingsWarning ();
		void ShowEmojiPackUpsell ();
		void EmojiPackPurchaseCompleted ();

		void OnSaveModelComplete (bool exit);
	}
}
