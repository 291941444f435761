/*
 * Hosts one of two fragments, chosen by screen orientation when the fragment is created. Landscape
 * gets a dream preview and any other orientation gets the configurator. Both receive the same
 * argument bundle naming the daydream clock model.
 */
using System.Timers;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Util;
using DreamClock.Fragments;
using DreamClock.Local;
using DreamClock.Data;
using Com.Pelvelia.Holocolorpicker;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace DreamClock.Activities
{
	[Activity (Label = "@string/app_name", Theme="@style/Theme.BaseTheme", LaunchMode=LaunchMode.SingleInstance)]			
	public class DreamSettingsActivity : MainActivity
	{
		protected override Fragment CreateFragment ()
		{
			var args = new Bundle ();
			args.PutString (MainActivity.FRAGMENT_ARG_MODEL_ID_KEY, DreamClockSettings.DAYDREAM_CLOCK_MODEL_ID);

			// Orientation is read only at creation time, so portrait, square and undefined
			// orientations all fall through to the configurator branch.
			if (this.Resources.Configuration.Orientation == Android.Content.Res.Orientation.Landscape) {
				var fragment = new DreamPreviewFragment ();
				fragment.Arguments = args;
				return fragment;
			}
			else {
				// create the configurator fragment
				var fragment = new ConfiguratorFragment ();
				fragment.Arguments = args;
				return fragment;
			}
		}
	}
}
