/*
 * Registers an Android dream (screensaver) and shows the daydream clock preview as its content.
 * The fragment is never added through a fragment manager. Its OnCreateView is called by hand when
 * the window attaches, and its OnDestroyView is called by hand when the window detaches, which
 * stops the clock animation and disposes its presenter.
 */
using System;
using Android.Service.Dreams;
using Android.OS;
using Android.Support.V4.Content;
using Android.Content;
using Android.App;
using DreamClock.Fragments;
using DreamClock.Local;

namespace DreamClock.Services
{
	[Service(Exported = true, Label = "@string/app_name")]
	[IntentFilter( new String[]{ "android.service.dreams.DreamService" }, Categories = new String[] { "android.intent.category.DEFAULT" }) ]
	[MetaData("android.service.dream", Resource = "@xml/dream_config")]
	public class DreamClockDreamService : DreamService
	{
		Fragment fragment;

		public DreamClockDreamService ()
		{
		}

		public override void OnCreate ()
		{
			base.OnCreate ();
		}

		public override void OnAttachedToWindow ()
		{
			base.OnAttachedToWindow ();

			// A non-interactive dream ends on the first touch, so the clock needs no touch
			// handling.
			Interactive = false;
			Fullscreen = true;

			var args = new Bundle ();
			args.PutString (MainActivity.FRAGMENT_ARG_MODEL_ID_KEY, DreamClockSettings.DAYDREAM_CLOCK_MODEL_ID);
			fragment = new DreamPreviewFragment () { 
				Arguments = args 
			};
			// No container is given, because the returned view becomes the dream's whole content.
			var view = fragment.OnCreateView (Android.Views.LayoutInflater.FromContext (this), null, null);
			SetContentView (view);
		}

		public override void OnDetachedFromWindow ()
		{
			// Stops the move loop and disposes the presenter before the fragment reference is
			// dropped.
			fragment.OnDestroyView ();
			fragment = null;
			base.OnDetachedFromWindow ();
		}

		public override void OnDreamingStarted ()
		{
			base.OnDreamingStarted ();
		}
	}
}
