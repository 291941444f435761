/*
 * Hosts either a clock configuration screen or a dream preview, and also serves as the app-widget
 * configuration activity. The clock model id handed to the fragment comes from an intent extra, or
 * from whether the widget being configured is on the home screen, and otherwise defaults to the
 * home screen model. When configuring a widget, it sets a cancelled result first and switches it
 * to OK once a model is saved. On pause it either asks the update service to reload or records the
 * widget id as cancelled. A billing connection opens on resume and closes on pause; each
 * connection queries the emoji pack product and applies any owned purchase.
 */
using Android.App;
using Android.Appwidget;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using DreamClock;
using DreamClock.Fragments;
using DreamClock.Local;
using DreamClock.Receivers;
using DreamClock.Services;
using DreamClock.Util;
using DreamClock.Views;
using System;
using System.Collections.Generic;
using Xamarin.InAppBilling;

namespace DreamClock
{
    [Activity(
		Label = "@string/app_name", 
		MainLauncher = true, 
		Theme = "@style/Theme.BaseTheme", 
		LaunchMode = LaunchMode.SingleTop)]
	[IntentFilter (new[] {"android.appwidget.action.APPWIDGET_CONFIGURE"})]
	public class MainActivity : Activity
	{
		public static readonly string EXTRA_IS_HOMESCREEN = "EXTRA_IS_HOMESCREEN";
		public static readonly string FRAGMENT_ARG_MODEL_ID_KEY = "FRAGMENT_ARG_MODEL_ID_KEY";

		private Fragment fragment;
		private int current_widget_id;
		private bool model_saved;
		private bool is_billing_service_connected;

		public int CurrentWidgetId {
			get { return current_widget_id; }
		}

		public InAppBillingServiceConnection BillingServiceConn { get; private set; }

		public System.Collections.Generic.IList<Product> IapProducts { get; private set; }

		public bool IsWidgetConfigurator { get; private set; }

		public MainActivity ()
		{
		}

		// The intent extra takes priority: a true EXTRA_IS_HOMESCREEN selects the home screen
		// model and a false one selects keyguard. Without the extra, a nonzero current_widget_id
		// is checked for home screen placement, so CheckIfWidgetConfigurator must have run first.
		// If neither applies, the home screen model is used.
		private string GetClockModelIdFromIntent (Intent intent)
		{
			string clock_model_id = null;
			if (intent.Extras != null && intent.Extras.ContainsKey (EXTRA_IS_HOMESCREEN)) {
				clock_model_id = intent.Extras.GetBoolean (EXTRA_IS_HOMESCREEN) ? 
					DreamClockSettings.HOMESCREEN_CLOCK_MODEL_ID : DreamClockSettings.KEYGUARD_CLOCK_MODEL_ID;
			} else if (current_widget_id != 0) {
				clock_model_id = DreamClockUtil.IsWidgetOnHomeScreen (this, current_widget_id) ? 
					DreamClockSettings.HOMESCREEN_CLOCK_MODEL_ID : DreamClockSettings.KEYGUARD_CLOCK_MODEL_ID;
			}

			if (clock_model_id == null) {
				clock_model_id = DreamClockSettings.HOMESCREEN_CLOCK_MODEL_ID;
			}

			return clock_model_id;
		}

		// Landscape gets the preview fragment and any other orientation gets the configurator,
		// both with the model id under FRAGMENT_ARG_MODEL_ID_KEY. Because this runs from OnCreate,
		// a rotation that recreates the activity chooses the fragment again.
		protected virtual Fragment CreateFragment ()
		{
			string clock_model_id = GetClockModelIdFromIntent (this.Intent);

			var args = new Bundle ();
			args.PutString (FRAGMENT_ARG_MODEL_ID_KEY, clock_model_id);
			Fragment frag;

			if (Resources.Configuration.Orientation == Android.Content.Res.Orientation.Landscape) {
				frag = new DreamPreviewFragment ();
				frag.Arguments = args;
				return frag;
			}

			frag = new ConfiguratorFragment ();
			frag.Arguments = args; 

			return frag;
		}

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.main_container);

			// This must come before CreateFragment, because the model id lookup reads the
			// current_widget_id set here.
			CheckIfWidgetConfigurator ();

			fragment = CreateFragment ();

			FragmentTransaction transaction = FragmentManager.BeginTransaction ();
			transaction.Replace (Resource.Id.fragment_container, fragment);
			transaction.Commit ();

			BillingServiceConn = new Xamarin.InAppBilling.InAppBillingServiceConnection (this, 
				"YOUR_GOOGLE_PLAY_LICENSE_KEY");

			// OnResume reconnects after every pause, so this handler runs on each connection and
			// repeats the inventory query and purchase check. The flag is set first so OnPause
			// knows there is a connection to close.
			BillingServiceConn.OnConnected += async () => {
				is_billing_service_connected = true;

				IList<Product> products = await BillingServiceConn.BillingHandler.QueryInventoryAsync (
					                          new System.Collections.Generic.List<string> {
						"emoji_pack_1"
					}, ItemType.Product); 

				IapProducts = products;
				UpdatePurchases ();
			};
		}

		protected override void OnNewIntent (Intent intent)
		{
			base.OnNewIntent (intent);
			// With SingleTop, a relaunch arrives here instead of creating a new activity, and
			// CheckIfWidgetConfigurator reads this.Intent, so the field must be replaced. Only a
			// configurator fragment is retargeted; a preview keeps its original model id.
			Intent = intent;

			CheckIfWidgetConfigurator ();

			if (fragment is ConfiguratorFragment) {
				(fragment as ConfiguratorFragment).SetClockModelId (GetClockModelIdFromIntent (intent));
			}
		}

		protected override void OnActivityResult (int requestCode, Result resultCode, Android.Content.Intent data)
		{
			base.OnActivityResult (requestCode, resultCode, data);
			if (BillingServiceConn != null) {
				// The purchase flow reports back through activity results, so the billing handler
				// processes them here before purchases are checked again.
				BillingServiceConn.BillingHandler.HandleActivityResult (requestCode, resultCode, data);
				UpdatePurchases ();
			}
		}

		private void UpdatePurchases ()
		{
			// Only the emoji_pack_1 product is acted on, and a null list is skipped.
			IList<Purchase> purchases = BillingServiceConn.BillingHandler.GetPurchases (ItemType.Product); 
			if (purchases != null) {
				foreach (Purchase purchase in purchases) {
					if (purchase.ProductId == "emoji_pack_1") {
						CompletePurchase (purchase);
					}
				}
			}
		}

		private void CompletePurchase (Purchase purchase)
		{
			// The toast appears only when the flag first flips. The fragment is notified on every
			// call, so the repeated checks on each connection refresh it without repeating the
			// toast.
			if (DreamApplication.Instance.ClockSettings.HasPurchasedEmojiPack1 == false) {

				DreamApplication.Instance.ClockSettings.HasPurchasedEmojiPack1 = true;
				Toast.MakeText (this, Resource.String.emoji_upsell_purchase_complete, ToastLength.Long).Show ();
			}

			if (fragment is IDreamClockConfigView) {
				(fragment as IDreamClockConfigView).EmojiPackPurchaseCompleted ();
			}
		}

		private void DebugCompletePurchase (Purchase purchase)
		{
			CompletePurchase (purchase);

			// After 10000 ms, the purchase is consumed on a pool thread and the flag is cleared.
			// The result is then posted back through the fragment's view for the toast and
			// refresh, and this is skipped if the fragment or its view is gone.
			fragment.View.PostDelayed (delegate {
				System.Threading.ThreadPool.QueueUserWorkItem ((state) => {
					BillingServiceConn.BillingHandler.ConsumePurchase (purchase);
					DreamApplication.Instance.ClockSettings.HasPurchasedEmojiPack1 = false;

					if (fragment == null || fragment.View == null) {
						return;
					}

					fragment.View.Post (() => {
						Toast.MakeText (this, "Test purchase consumed!", ToastLength.Short).Show ();
						if (fragment is ConfiguratorFragment) {
							ConfiguratorFragment conf = (ConfiguratorFragment)fragment;
							conf.EmojiPackPurchaseCompleted ();
						}
					});
				});
			}, 10000);
		}

		private void CheckIfWidgetConfigurator ()
		{
			if (Intent.Extras != null) {
				// A missing widget id reads as 0, which means this is not a widget configuration.
				// The Canceled result is set right away, so leaving without saving cancels the
				// widget add.
				current_widget_id = Intent.Extras.GetInt (AppWidgetManager.ExtraAppwidgetId, 0);

				if (current_widget_id != 0) {
					IsWidgetConfigurator = true;
					UpdateResult (Result.Canceled);
				}
			}
		}

		private void UpdateResult (Result code)
		{
			var result = new Intent ();
			// The result carries the widget id it refers to, matching the AppWidget configuration
			// protocol.
			result.PutExtra (AppWidgetManager.ExtraAppwidgetId, current_widget_id);
			SetResult (code, result);
		}

		// Sets an OK result and marks the model saved, so OnPause reloads instead of cancelling.
		// The reload service starts here only when at least one widget of this provider exists.
		public void SaveModelComplete (bool finishActivity)
		{
			UpdateResult (Result.Ok);
			model_saved = true;

			int[] ids = GetWidgetIds ();
			if (ids != null && ids.Length > 0) {
				StartService (CreateServiceReloadModelIntent ());
			}

			if (finishActivity) {
				Finish ();
			} else {
				Toast.MakeText (this, Resource.String.clock_saved, ToastLength.Short).Show ();
			}
		}

		private int[] GetWidgetIds ()
		{
			AppWidgetManager mgr = AppWidgetManager.GetInstance (this);
			ComponentName cn = new ComponentName (this, Java.Lang.Class.FromType (typeof(DreamClockWidgetProvider)));
			var ids = mgr.GetAppWidgetIds (cn);

			return ids;
		}

		private Intent CreateServiceReloadModelIntent ()
		{
			Intent i = new Intent (this, typeof(DreamClockWidgetUpdateService));
			i.SetAction ("org.obvador.dreamclock.widget.reload");
			i.SetFlags (ActivityFlags.FromBackground);
			return i;
		}

		private Intent CreateWidgetCancelledIntent ()
		{
			Intent i = new Intent (this, typeof(DreamClockWidgetUpdateService));
			i.SetAction ("org.obvador.dreamclock.widget.cancelled");
			i.PutExtra (AppWidgetManager.ExtraAppwidgetId, current_widget_id);
			return i;
		}

		protected override void OnPause ()
		{
			// A configurator that is paused without saving and is not finishing takes neither
			// branch.
			if (IsWidgetConfigurator) {
				if (model_saved == true) {
					StartService (CreateServiceReloadModelIntent ());
				} else if (IsFinishing) {

					/*
					 * This is a hack to make sure that widgets do not stick around
					 * if the user selected keyguard for example. Keyguard cannot show 
					 * a widget, so the request to add is cancelled, however, a 
					 * but there is a little bug in android that actually will fire the 
					 * ON_UPDATE event (meaning that the clock will try to display). 
					 * 
					 * By sending off a mocked update request, we can check to see if this 
					 * id is in a cancelled list, and if so we can just ignore it.
					 */
					(DreamApplication.Instance.ClockSettings as DreamClockSettings).AddCancelledWidgetId (current_widget_id);
					StartService (CreateWidgetCancelledIntent ());
					Toast.MakeText (this, Resource.String.widget_add_cancelled, ToastLength.Long).Show ();
				}
			}

			// The flag is cleared so that OnResume connects again.
			if (BillingServiceConn != null && is_billing_service_connected) {
				is_billing_service_connected = false;
				BillingServiceConn.Disconnect ();
			}

			base.OnPause ();
		}

		protected override void OnResume ()
		{
			if (BillingServiceConn != null && is_billing_service_connected == false) {
				BillingServiceConn.Connect ();
			}

			base.OnResume ();
		}

		// Starts a reload without touching the result or model_saved, unlike SaveModelComplete.
		public void SendReloadModelIntent ()
		{
			StartService (CreateServiceReloadModelIntent ());
		}
	}
}
