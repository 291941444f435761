/*
 * Shows the clock as it looks in daydream mode, either inside the app or as the content of the
 * dream service. It inflates the layout and builds a configuration presenter for the clock. It
 * then builds a dream presenter that at once calls back into SetShowWallpaper and SetAnimate. When
 * animation is on, AnimateClock and the end callback of each random move keep calling each other
 * until is_animated is cleared.
 */
using System;
using Android.App;
using Android.Views;
using Android.OS;
using DreamClock.Presenters;
using DreamClock.Widgets;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Widget;
using Android.Appwidget;
using Android.Content;
using DreamClock.Views;
using DreamClock.Local;
using DreamClock.Extensions;

namespace DreamClock.Fragments
{
	public class DreamPreviewFragment : Fragment, IDreamClockDreamView
	{
		string clock_model_id;
		DreamClock.Widgets.DreamClock dream_clock;
		DreamClockConfigurationPresenter presenter;
		Context context;
		View view;
		/// <summary>
		/// Gates the move loop; it is read before every new move.
		/// </summary>
		bool is_animated;

		public DreamPreviewFragment ()
		{

		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// The daydream model is always used here, whatever arguments the fragment was given.
			clock_model_id = DreamClockSettings.DAYDREAM_CLOCK_MODEL_ID;
			context = DreamApplication.Instance;

			view = inflater.Inflate (Resource.Layout.fragment_dream_clock_preview, null);
			dream_clock = view.FindViewById <DreamClock.Widgets.DreamClock>(Resource.Id.daydream_dream_clock);

			// The configuration presenter is kept so OnDestroyView can dispose it.
			presenter = new DreamClockConfigurationPresenter (null, dream_clock, DreamApplication.Instance.ClockSettings, 
				                                             clock_model_id);
			// This presenter calls SetShowWallpaper and SetAnimate from its constructor, so view
			// and dream_clock must be assigned before this line.
			new DreamClockDreamPresenter (this, DreamApplication.Instance.ClockSettings, clock_model_id);

			// Posting delays the toast until the view is attached. The IsAdded check keeps it away
			// when OnCreateView is called directly, as the dream service does, since no fragment
			// manager ever adds the fragment then.
			view.Post (delegate {
				if (IsAdded) {
					Toast.MakeText (context, Resource.String.alert_daydream_preview, ToastLength.Long).Show ();
				}
			});

			return view;
		}

		public override void OnResume ()
		{
			base.OnResume ();
			if (Activity != null && Activity.ActionBar != null) {
				Activity.ActionBar.Hide ();
			}
		}

		public override void OnDestroyView ()
		{
			// Clearing the flag stops the move loop at its next end callback.
			is_animated = false;
			presenter.Dispose ();
			base.OnDestroyView ();
		}

		/// <summary>
		/// Each move's end callback calls this method again, so moves chain for as long as
		/// is_animated stays true.
		/// </summary>
		void AnimateClock ()
		{
			if (!is_animated) {
				return;
			}
			dream_clock.MoveClockToRandomPosition (context.Resources, delegate {
				AnimateClock ();
			});
		}

		public void SetShowWallpaper (bool show)
		{
			if (show) {
				// Uses the system wallpaper as the background; false clears any background.
				view.SetBackgroundDrawable (WallpaperManager.GetInstance (context).FastDrawable);
			} else {
				view.SetBackgroundDrawable (null);
			}
		}

		public void SetAnimate(bool animate)
		{
			is_animated = animate;
			if (is_animated) {
				// Cancelling first drops the running move without its end callback, so a second
				// call does not start a second, parallel chain of moves. Setting false does not
				// cancel; the current move finishes and the loop then stops.
				dream_clock.Animate ().Cancel ();
				AnimateClock ();
			}
		}
	}
}
