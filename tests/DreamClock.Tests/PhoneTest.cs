/*
 * Base class for tests that drive DreamClock on a simulated device. Each instance gets its own
 * temporary data directory and a Device with the app's assembly installed. Every output line the
 * device reports is collected under a lock, so Said can search it. Restart replaces the device
 * while keeping the same data directory, so saved state carries over. Dispose clears the in-app
 * billing store and fails the test if any output line starts with "error:".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Graphics;
using Android.Views;
using DreamClock.Views;
using StandIn;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace DreamClock.Tests
{
	// A phone with DreamClock installed, driven as a user drives it.
	public abstract class PhoneTest : IDisposable
	{
		/// <summary>
		/// The GUID makes the directory unique to each test instance, and Restart reuses it, so
		/// settings written before a restart are read back after it.
		/// </summary>
		protected readonly string data_dir = System.IO.Path.Combine (System.IO.Path.GetTempPath (), "dreamclock-test-" + Guid.NewGuid ().ToString ("N"));
		protected readonly List<string> output = new List<string> ();
		protected Device device;

		protected PhoneTest ()
		{
			Restart ();
		}

		protected void Restart ()
		{
			device = new Device (data_dir);
			// Said takes the same lock, so adding a line and searching the list never overlap.
			device.Output += line => { lock (output) output.Add (line); };
			device.Install (typeof (MainActivity).Assembly);
		}

		public virtual void Dispose ()
		{
			Xamarin.InAppBilling.StandInStore.Clear ();
			Assert.DoesNotContain (output, line => line.StartsWith ("error:"));
		}

		protected bool Said (string text)
		{
			lock (output)
				return output.Any (line => line.Contains (text));
		}

		protected Widgets.DreamClock Clock (string id = "homescreen_clock")
		{
			return (Widgets.DreamClock) device.Find (id);
		}

		protected void TouchIn (string id, float fx, float fy)
		{
			var view = device.Find (id);
			// fx and fy are fractions of the view's size, and the loop adds each ancestor's
			// Left/Top and translation to get screen coordinates; for example, a 200-wide view
			// with fx 0.5 inside a parent at Left 20 gives x = 100 + 20 = 120.
			float x = view.Width * fx, y = view.Height * fy;
			for (var v = view; v != null; v = v.Parent as View) {
				x += v.Left + v.TranslationX;
				y += v.Top + v.TranslationY;
			}
			device.Touch (x, y);
		}

		protected void SelectDigits (params int [] elements)
		{
			foreach (var n in elements)
				device.Tap ("time_container", n);
			device.Wait (100);
		}

		protected static Color Colour (int argb)
		{
			return new Color (argb);
		}

		protected string Wallpaper (Color background, Color stripe, int size = 80)
		{
			var file = System.IO.Path.Combine (data_dir, "wallpaper-test.png");
			using (var bitmap = Bitmap.CreateBitmap (size, size, Bitmap.Config.Argb8888)) {
				var canvas = new Canvas (bitmap);
				canvas.DrawColor (background);
				// The stripe covers the top fifth: for the default size of 80 it spans y 0 to 16.
				canvas.DrawRect (0, 0, size, size / 5, new Paint { Color = stripe });
				using (var stream = File.Create (file))
					bitmap.Compress (Bitmap.CompressFormat.Png, 100, stream);
			}
			return file;
		}
	}
}
