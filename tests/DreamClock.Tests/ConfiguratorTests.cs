/*
 * Xunit tests that play a user's steps on the inherited device: they start the configurator, then
 * tap, pick list items, turn pager pages, move seek bars and answer dialogs, waiting where the app
 * needs time. They then check the clock widget on screen, the models saved in the clock settings,
 * or what the device reported. Shown turns digit views back into text, so the displayed time can
 * be compared with DateTime formats.
 */
using System;
using System.Linq;
using Android.Graphics;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using DreamClock.Data;
using DreamClock.Local;
using DreamClock.Views;
using Xunit;

namespace DreamClock.Tests
{
	public class ConfiguratorTests : PhoneTest
	{
		/// <summary>
		/// A pattern's index in this array is the digit it draws, and Shown returns that index for
		/// each digit view.
		/// </summary>
		static readonly string [] glyphs = {
			"111101101101111", "010110010010111", "111001111100111", "111001111001111", "101101111001001",
			"111100111001111", "111100111101111", "111001001001001", "111101111101111", "111101111001111"
		};

		/// <summary>
		/// Turns each time digit's glyph into a '1'/'0' string and looks up its index, so a clock
		/// drawing 12:05:30 gives "120530". A pattern not in glyphs adds "-1", which no formatted
		/// time matches.
		/// </summary>
		static string Shown (Widgets.DreamClock clock)
		{
			return string.Concat (clock.TimeDigits.Select (d => Array.IndexOf (glyphs,
				string.Concat (d.GetMatrixView<DigitMatrixView> ().GlyphDefinition.Select (on => on ? '1' : '0')))));
		}

		// The clock ticks each second from its own start, so it may show up to a second or two behind.
		static void AssertShowsNow (Widgets.DreamClock clock, string format)
		{
			var now = DateTime.Now;
			var shown = Shown (clock);
			// Accepts the times from two seconds ago, one second ago and now, plus a fresh reading
			// in case the second rolled over during Shown. At 10:15:07 that is 101505, 101506,
			// 101507 and the time after reading.
			Assert.Contains (shown, Enumerable.Range (-2, 3).Select (s => now.AddSeconds (s).ToString (format)).Append (DateTime.Now.ToString (format)));
		}

		ViewPager Pager ()
		{
			return Find<ViewPager> (device.TopWindow);
		}

		/// <summary>
		/// Pre-order depth-first search: v itself is checked first, then each child subtree in
		/// index order, so the first match wins; a tree with no T gives null.
		/// </summary>
		static T Find<T> (View v) where T : View
		{
			if (v is T found)
				return found;
			var g = v as ViewGroup;
			for (int i = 0; g != null && i < g.ChildCount; i++)
				if (Find<T> (g.GetChildAt (i)) is T child)
					return child;
			return null;
		}

		DreamClockModel Saved (string id)
		{
			// Reads the model as stored in the clock settings, not the widget shown on screen.
			return DreamApplication.Instance.ClockSettings.GetClockModel (id);
		}

		[Fact]
		public void Job01_OpensOnTheHomeScreenClockTickingWithTheCurrentTime ()
		{
			device.Start ();
			Assert.Equal ("Home screen", ((TextView) ((Spinner) device.Find ("subheader_clock_spinner")).GetChildAt (0)).Text);
			Assert.Equal (ViewStates.Visible, device.Find ("style_options_button").Visibility);
			var clock = Clock ();
			AssertShowsNow (clock, "hhmmss");
			// Just over a second ensures at least one tick between the two checks, so a clock that
			// stopped fails the second check.
			device.Wait (1100);
			AssertShowsNow (clock, "hhmmss");
		}

		[Fact]
		public void Job02_SelectedElementsBringTheOptionsPagerAndSelectAllTogglesThem ()
		{
			device.Start ();
			SelectDigits (0, 2);
			var clock = Clock ();
			Assert.Equal (new [] { true, false, true, false, false, false, false, false }, clock.TimeElementSelectionStates);
			device.Wait (600);
			var pager = Pager ();
			Assert.Equal (4, pager.Adapter.Count);
			Assert.Equal (0, pager.TranslationX);
			var titles = (ViewGroup) device.Find ("option_page_tab_strip");
			Assert.Equal (new [] { "", "Color", "Size" }, Enumerable.Range (0, 3).Select (i => ((TextView) titles.GetChildAt (i)).Text));
			// While elements are selected, this button clears them; pressed again with none
			// selected, it selects all of them.
			device.Tap ("style_options_button");
			Assert.False (clock.HasSelectedTimeElements);
			device.Tap ("style_options_button");
			Assert.All (clock.TimeElementSelectionStates, Assert.True);
		}

		[Fact]
		public void Job03_TheWheelAndOpacityBarColourOnlyTheSelectedElementsAndResetMakesThemWhite ()
		{
			device.Start ();
			SelectDigits (0, 1);
			device.Wait (600);
			// This point on the wheel gives red, which reaches only the selected digits; element 3
			// stays white.
			TouchIn ("picker", 0.97f, 0.5f);
			var clock = Clock ();
			Assert.Equal (Color.Red.ToArgb (), clock.TimeColors [0]);
			Assert.Equal (Color.Red.ToArgb (), clock.TimeColors [1]);
			Assert.Equal (Color.White.ToArgb (), clock.TimeColors [3]);
			TouchIn ("opacitybar", 0.5f, 0.5f);
			// Halfway along the opacity bar gives an alpha of about 128 out of 255.
			Assert.InRange (Colour (clock.TimeColors [1]).A, 90, 170);
			device.Tap ("reset");
			Assert.Equal (Color.White.ToArgb (), clock.TimeColors [0]);
		}

		[Fact]
		public void Job04_TheSeekBarSizesTheSelectedCellsFromItsMinimum ()
		{
			device.Start ();
			SelectDigits (3);
			device.Page (1);
			device.Seek ("size_seek_bar", 10);
			var small_text_size = 8;
			// Cell size is the seek value plus the minimum of 8, so 10 gives 18; element 0 was not
			// selected and keeps 20.
			Assert.Equal (10 + small_text_size, Clock ().TimeSizes [3]);
			Assert.Equal (20, Clock ().TimeSizes [0]);
		}

		[Fact]
		public void Job05And06_TheGridsShapeAndAnimateTheSelectedElements ()
		{
			device.Start ();
			SelectDigits (4);
			// Page 2 holds the shapes and page 3 the animations; item 9 is the filled diamond and
			// item 1 is the fade.
			device.Page (2);
			device.Item ("grid", 9);
			device.Page (3);
			device.Item ("grid", 1);
			var clock = Clock ();
			Assert.Equal (CellShape.DiamondFilled, clock.TimeShapes [4]);
			Assert.Equal (GlyphAnimationType.Fade, clock.TimeAnimations [4]);
			Assert.Equal (CellShape.Circle, clock.TimeShapes [0]);
		}

		[Fact]
		public void Job07_TheDateShowsAndTakesTheValuesWhileSelected ()
		{
			device.Start ();
			device.Tap ("clock_options_button");
			device.Item ("options_list", 4);
			var clock = Clock ();
			Assert.True (clock.DisplayDate);
			// With the date selected, the colour below reaches the date and no time element.
			device.Tap ("date_container");
			Assert.True (clock.IsDateSelected);
			device.Wait (600);
			TouchIn ("picker", 0.97f, 0.5f);
			Assert.Equal (Color.Red.ToArgb (), clock.DateColor);
			Assert.All (clock.TimeColors, c => Assert.Equal (Color.White.ToArgb (), c));
		}

		[Fact]
		public void Job08_ClockOptionsFlipTheirSettingAndDashClockLeadsToTheStore ()
		{
			device.Start ();
			device.Tap ("clock_options_button");
			device.Item ("options_list", 0);
			device.Item ("options_list", 3);
			var clock = Clock ();
			Assert.False (clock.DisplaySeconds);
			Assert.True (clock.Is24Hour);
			AssertShowsNow (clock, "HHmmss");
			// Row 5 is disabled, yet tapping it opens the DashClock dialog. Confirming sends an
			// intent naming the DashClock package, and the setting stays off.
			Assert.False (((ListView) device.Find ("options_list")).GetChildAt (5).Enabled);
			device.Item ("options_list", 5);
			Assert.True (Said ("dialog: DashClock"));
			device.Dialog (true);
			Assert.Contains (device.Intents, i => i.Data.ToString ().Contains ("net.nurik.roman.dashclock"));
			Assert.False (Saved (DreamClockSettings.HOMESCREEN_CLOCK_MODEL_ID).DisplayDashClockData);
		}

		[Fact]
		public void Job09_TheSpinnerSwitchesTheEditedClock ()
		{
			device.Start ();
			device.Tap ("subheader_clock_spinner");
			var rows = Find<ListView> (device.TopWindow);
			Assert.Equal (new [] { "Home screen", "Lock screen", "Daydream" }, Enumerable.Range (0, rows.ChildCount).Select (i => ((TextView) rows.GetChildAt (i)).Text));
			device.Item ("subheader_clock_spinner", 1);
			// Row 1 flips to the lock screen clock, and only that clock enters edit mode.
			Assert.Equal (1, ((ViewFlipper) device.Find ("clock_flipper")).DisplayedChild);
			Assert.True (Clock ("keyguard_clock").EditMode);
			Assert.False (Clock ().EditMode);
			Assert.Equal (ViewStates.Gone, device.Find ("dream_options_button").Visibility);
		}

		[Fact]
		public void Job10And21_DaydreamSettingsOpenOnTheDaydreamClockWithItsOptions ()
		{
			device.Start ("DreamSettingsActivity");
			Assert.Equal (2, ((ViewFlipper) device.Find ("clock_flipper")).DisplayedChild);
			device.Tap ("dream_options_button");
			device.Item ("options_list", 1);
			Assert.True (((CheckBox) ((ListView) device.Find ("options_list")).GetChildAt (1)).Checked);
			device.Tap ("save_button");
			Assert.True (Saved (DreamClockSettings.DAYDREAM_CLOCK_MODEL_ID).AnimateInDayDream);
		}

		[Fact]
		public void Job11_AutoColoursContrastWithTheWallpaper ()
		{
			device.Start ();
			device.Tap ("compute_auto_clock_colors");
			device.Wait (1000);
			Assert.True (Said ("toast: Could not find colors"));
			device.SetWallpaper (Wallpaper (Color.Navy, Color.Gold));
			device.Start ();
			device.Tap ("compute_auto_clock_colors");
			device.Wait (1000);
			Assert.All (Clock ().TimeColors, c => Assert.True (Colour (c).GetBrightness () > Color.Navy.GetBrightness ()));

			// No assertion here: the test passes if leaving with Back right after starting a
			// colour search raises nothing during the wait.
			device.SetWallpaper (Wallpaper (Color.Navy, Color.Gold, 2400));
			device.Start ();
			device.Tap ("compute_auto_clock_colors");
			device.Back ();
			device.Wait (3000);
		}

		[Fact]
		public void Job12_ChooseWallpaperStartsAChooser ()
		{
			device.Start ();
			device.Tap ("choose_background_button");
			Assert.True (Said ("intent: android.intent.action.CHOOSER android.intent.action.SET_WALLPAPER"));
		}

		[Fact]
		public void Job13_HelpLabelsHideAndStayHiddenAfterARestart ()
		{
			device.Start ();
			// Kept so the test can check that showing help again restores this exact height.
			int height = device.Find ("save_button_text").Height;
			device.Tap ("help_button");
			device.Wait (400);
			Assert.Equal (0, device.Find ("save_button_text").Height);
			Restart ();
			device.Start ();
			Assert.Equal (0, device.Find ("save_button_text").Height);
			device.Tap ("help_button");
			device.Wait (400);
			Assert.Equal (height, device.Find ("save_button_text").Height);
		}

		[Fact]
		public void Job14_ASavedClockComesBackAfterARestart ()
		{
			device.Start ();
			SelectDigits (0);
			device.Wait (600);
			TouchIn ("picker", 0.97f, 0.5f);
			device.Tap ("save_button");
			Assert.Contains ("Clock saved", device.Toasts);
			Restart ();
			device.Start ();
			Assert.Equal (Color.Red.ToArgb (), Clock ().TimeColors [0]);
		}

		[Fact]
		public void Job15_SaveAllKeepsEveryClockAndFinishes ()
		{
			device.Start ();
			device.Item ("subheader_clock_spinner", 1);
			// Nothing is selected on this clock, so the tap selects all of its elements.
			device.Tap ("style_options_button");
			device.Page (1);
			device.Seek ("size_seek_bar", 4);
			// Save-and-add stores every clock and closes the configurator. The lock screen clock
			// gets 4 + 8 = 12, while the home screen clock keeps 20.
			device.Tap ("save_and_add");
			Assert.Null (device.TopActivity);
			Assert.Equal (12, Saved (DreamClockSettings.KEYGUARD_CLOCK_MODEL_ID).TimeSizes [7]);
			Assert.Equal (20, Saved (DreamClockSettings.HOMESCREEN_CLOCK_MODEL_ID).TimeSizes [7]);
		}

		[Fact]
		public void Job22_LandscapeShowsTheDaydreamPreview ()
		{
			device.Start (null, true);
			Assert.NotNull (device.Find ("daydream_dream_clock"));
			Assert.True (Said ("toast: Daydream preview"));
		}

		[Fact]
		public void Job23_EmojiShapesStayLockedUntilAPurchaseIsRecorded ()
		{
			device.Start ();
			SelectDigits (0);
			device.Page (2);
			var grid = (GridView) device.Find ("grid");
			// Item 11 is dimmed to alpha 0.2 while the emoji pack is locked.
			Assert.Equal (0.2f, ((ViewGroup) grid.GetChildAt (11)).GetChildAt (0).Alpha);
			device.Item ("grid", 11);
			Assert.True (Said ("dialog: Emoji pack"));
			device.Dialog (true);
			// The purchase comes back canceled, so the shape and the purchase flag stay unchanged.
			Assert.True (Said ("result: canceled com.android.vending.billing.PURCHASE"));
			Assert.Equal (CellShape.Circle, Clock ().TimeShapes [0]);
			Assert.False (DreamApplication.Instance.ClockSettings.HasPurchasedEmojiPack1);

			// After a recorded purchase, confirming the same item unlocks the pack and applies
			// EMOJI_SHAPE_BASE as the shape.
			Xamarin.InAppBilling.StandInStore.RecordPurchase ("emoji_pack_1");
			device.Page (2);
			device.Item ("grid", 11);
			device.Dialog (true);
			Assert.Contains ("Emoji pack unlocked. Enjoy!", device.Toasts);
			Assert.Equal ((CellShape) DreamClockModel.EMOJI_SHAPE_BASE, Clock ().TimeShapes [0]);
		}

		[Fact]
		public void Job23_WithoutProductDetailsTheUpsellSaysSo ()
		{
			// With no product list, the upsell can't get the pack details and says so in a toast.
			Xamarin.InAppBilling.StandInStore.ListsProducts = false;
			device.Start ();
			SelectDigits (0);
			device.Page (2);
			device.Item ("grid", 12);
			device.Dialog (true);
			Assert.True (Said ("toast: Could not get the emoji pack details"));
		}
	}
}
