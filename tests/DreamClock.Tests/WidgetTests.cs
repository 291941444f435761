/*
 * Tests widgets, DashClock rows, the daydream and the bundled colour picker library through
 * PhoneTest's device. Most tests first save choices in a configurator, then check what the device
 * reports. AddSavedWidget adds a widget and saves its configurator in one step. A redraw counts
 * when WidgetViews returns a different object, and NextFace waits for one.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Com.Google.Android.Apps.Dashclock.Api;
using Com.Pelvelia.Holocolorpicker;
using DreamClock.Local;
using Xunit;

namespace DreamClock.Tests
{
	public class WidgetTests : PhoneTest
	{
		/// <summary>
		/// Tapping save_button confirms the configurator that AddWidget opened, so the returned id
		/// belongs to a saved widget; the default size is 294 by 110.
		/// </summary>
		int AddSavedWidget (bool home, int width = 294, int height = 110)
		{
			var id = device.AddWidget (home, width, height);
			device.Tap ("save_button");
			return id;
		}

		// Serves the extensions it is given, as a DashClock host would.
		class Provider : IDashClockDataProviderStub
		{
			readonly JavaList extensions;
			public Provider (JavaList extensions) => this.extensions = extensions;
			/// <summary>
			/// Returns exactly the list it was built with, so relaying through a Proxy can be
			/// checked against the source list.
			/// </summary>
			public override JavaList GetVisibleExtensionData () => extensions;
			public override void UpdateExtensions () { }
		}

		// DashClock installed, and its data turned on for the home-screen clock.
		void InstallDashClockAndShowItsData ()
		{
			device.InstallPackage ("net.nurik.roman.dashclock", typeof (Com.Google.Android.Apps.Dashclock.WidgetClickProxyActivity).Assembly);
			device.Start ();
			device.Tap ("clock_options_button");
			device.Item ("options_list", 5);
			device.Tap ("save_button");
		}

		// Runs the device until the widget shows another face than this one, ten seconds at most.
		RemoteViews NextFace (int id, RemoteViews face)
		{
			// The loop polls at most 100 times at 100 ms. If nothing changes, it returns the same
			// face, and the callers' NotSame checks fail.
			for (int n = 0; n < 100 && device.WidgetViews (id) == face; n++)
				device.Wait (100);
			return device.WidgetViews (id);
		}

		[Fact]
		public void Job16_AddingAWidgetRunsItsConfiguratorAndLeavingUnsavedCancelsIt ()
		{
			var id = device.AddWidget (true);
			Assert.Equal (ViewStates.Gone, device.Find ("choose_background_button").Visibility);
			device.Tap ("save_button");
			Assert.Null (device.TopActivity);
			var file = System.IO.Path.Combine (data_dir, "face.png");
			device.WidgetImage (id, file);
			var face = BitmapFactory.DecodeFile (file);
			// At least one pixel on the middle row must be non-transparent, which shows the saved
			// face was drawn.
			Assert.Contains (Enumerable.Range (0, face.Width), x => new Color (face.GetPixel (x, face.Height / 2)).A > 0);

			var buying = device.AddWidget (true);
			SelectDigits (0);
			device.Page (2);
			device.Item ("grid", 11);
			device.Dialog (true);
			// While the configurator is still open, picking grid item 11 and confirming the dialog
			// must not produce the toast for an unsaved clock.
			Assert.DoesNotContain ("Widget not added: the clock was not saved.", device.Toasts);
			device.Tap ("save_button");
			Assert.NotNull (device.WidgetViews (buying));

			var keyguard = device.AddWidget (false);
			// A lock-screen widget opens the configurator on flipper child 1, its own clock.
			Assert.Equal (1, ((ViewFlipper) device.Find ("clock_flipper")).DisplayedChild);
			device.Back ();
			device.Wait (100);
			Assert.Contains ("Widget not added: the clock was not saved.", device.Toasts);
			Assert.Null (device.WidgetViews (keyguard));
			// After a new device starts on the same data directory, the cancelled id must appear
			// in the settings, so the cancellation was persisted.
			Restart ();
			Assert.Contains (keyguard, ((DreamClockSettings) DreamApplication.Instance.ClockSettings).CancelledWidgetIds);
		}

		[Fact]
		public void Job17_TheFaceIsRedrawnEachSecondWhileTheScreenIsOn ()
		{
			var id = AddSavedWidget (true);
			var first = device.WidgetViews (id);
			Assert.NotSame (first, NextFace (id, first));
			device.Screen (false);
			// The first 1.5 s lets any redraw already under way finish, and the face must then
			// stay the same object for another 1.5 s.
			device.Wait (1500);
			var off = device.WidgetViews (id);
			device.Wait (1500);
			Assert.Same (off, device.WidgetViews (id));
			device.Screen (true);
			Assert.NotSame (off, NextFace (id, off));
		}

		[Fact]
		public void Job17_AFaceWithoutSecondsIsRedrawnOnlyAsTheMinuteTurns ()
		{
			device.Start ();
			device.Tap ("clock_options_button");
			// The test's name treats option 0 as the face without seconds; it is saved before the
			// widget is added.
			device.Item ("options_list", 0);
			device.Tap ("save_button");
			var id = AddSavedWidget (true);
			device.Wait (2000);
			var face = device.WidgetViews (id);
			int redraws = 0;
			// 50 polls of 100 ms watch five seconds; allowing up to two changes covers minute
			// turns that fall in that window.
			for (int n = 0; n < 50; n++) {
				device.Wait (100);
				if (device.WidgetViews (id) != face) {
					face = device.WidgetViews (id);
					redraws++;
				}
			}
			Assert.InRange (redraws, 0, 2);
		}

		[Fact]
		public void Job18_AClickOpensTheConfiguratorOnTheWidgetsClock ()
		{
			var id = AddSavedWidget (false);
			device.WidgetClick (id);
			Assert.IsType<MainActivity> (device.TopActivity);
			Assert.Equal (1, ((ViewFlipper) device.Find ("clock_flipper")).DisplayedChild);
		}

		[Fact]
		public void Job19_DashClockRowsShowOnTheWidgetAndFollowNewData ()
		{
			InstallDashClockAndShowItsData ();
			DashClock.DashClockService.Publish ("Gmail", "3 new", "From Ann");
			var id = AddSavedWidget (true, 294, 180);
			Assert.Contains ("3 new", device.WidgetList (id));
			// The click goes to the row that shows "3 new", and the resulting intent is checked
			// through the device output.
			device.WidgetRow (id, device.WidgetList (id).IndexOf ("3 new"));
			Assert.True (Said ("intent: android.intent.action.VIEW https://example.org/Gmail"));
			DashClock.DashClockService.Publish ("Calendar", "Meeting", null);
			device.Wait (200);
			// The new data must reach the widget within 200 ms, without adding or saving it again.
			Assert.Contains ("Meeting", device.WidgetList (id));
		}

		[Fact]
		public void Job19_RowsWithoutAClickAnAbandonedWidgetAndTheAppsOwnProviderWork ()
		{
			InstallDashClockAndShowItsData ();
			DashClock.DashClockService.Publish ("Weather", "Sunny", null, false);
			var abandoned = device.AddWidget (true, 294, 180);
			Assert.Contains ("Sunny", device.WidgetList (abandoned));
			// Back leaves the configurator unsaved, so the widget gets no views even though its
			// rows already showed data.
			device.Back ();
			Assert.Null (device.WidgetViews (abandoned));

			// The app's own DashClockService is bound with a null intent, and its list is then
			// relayed through a Proxy over Provider; the two status sequences must match in order.
			var extensions = IDashClockDataProviderStub.AsInterface (new DashClock.DashClockService ().OnBind (null)).GetVisibleExtensionData ();
			var relayed = new IDashClockDataProviderStub.Proxy (new Provider (extensions)).GetVisibleExtensionData ();
			Assert.Equal (extensions.Cast<VisibleExtension> ().Select (e => e.Data ().Status ()), relayed.Cast<VisibleExtension> ().Select (e => e.Data ().Status ()));
			Assert.Contains ("Sunny", relayed.Cast<VisibleExtension> ().Select (e => e.Data ().Status ()));
		}

		[Fact]
		public void Job20_TheDaydreamShowsItsClockOverTheWallpaperDrifting ()
		{
			device.SetWallpaper (Wallpaper (Color.Navy, Color.Gold));
			device.Start ("DreamSettingsActivity");
			device.Tap ("dream_options_button");
			device.Item ("options_list", 1);
			device.Tap ("save_button");
			device.Dream ();
			var clock = Clock ("daydream_dream_clock");
			// The clock's parent must show a bitmap background, which comes from the wallpaper set
			// above.
			Assert.IsType<Android.Graphics.Drawables.BitmapDrawable> (((View) clock.Parent).Background);
			float x = clock.X, y = clock.Y;
			device.Wait (10300);
			// After just over ten seconds, the clock must have moved on at least one axis.
			Assert.True (clock.X != x || clock.Y != y);
		}

		[Fact]
		public void Job24_TheColourPickerLibraryKeepsItsColourAndTellsEachChange ()
		{
			var context = Android.App.Application.Context;
			var picker = new ColorPicker (context);
			var opacity = new OpacityBar (context);
			var heard = new List<int> ();
			picker.ColorChanged += (sender, e) => heard.Add (e.P0);
			picker.AddOpacityBar (opacity);
			picker.AddSVBar (new SVBar (context));
			picker.Color = Color.Blue.ToArgb ();
			Assert.Equal (Color.Blue.ToArgb (), picker.Color);
			opacity.Opacity = 128;
			Assert.Equal (128, new Color (picker.Color).A);
			// Exactly two events are expected, one for setting blue and one for the opacity
			// change, so adding the bars must not raise ColorChanged.
			Assert.Equal (new [] { Color.Blue.ToArgb (), picker.Color }, heard);
		}
	}
}
