/*
 * Keeps the home-screen and lock-screen clock widgets redrawn on a repeating timer. Intents arrive
 * in OnStartCommand, which skips work when no widgets remain after removing cancelled ids or when
 * the screen is off, re-arms a one-shot alarm aimed back at this same service, and then acts on
 * the intent's action. UpdateTime renders each widget through CreateWidgetRemoteViews. That method
 * lazily builds one clock view and presenter per screen type and draws on a thread-pool thread
 * under a shared lock into a cached bitmap saved as a PNG file. It then posts the finished
 * RemoteViews back through the handler created with the service. The nested receiver tracks screen
 * on and off and forces a refresh when the screen turns on.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Appwidget;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using DreamClock.Presenters;
using Android.Graphics;
using DreamClock.Widgets;
using Android.Text;
using DreamClock.Util;
using DreamClock.Local;
using Java.IO;
using DreamClock.Receivers;

namespace DreamClock.Services
{
	[Service(Exported=false)]
	[IntentFilter(new string[] {DREAMCLOCK_WIDGET_UPDATE_TIME_ACTION, DREAMCLOCK_WIDGET_RELOAD_MODEL_ACTION, DREAMCLOCK_WIDGET_ADD_CANCELLED_ACTION})]
	public class DreamClockWidgetUpdateService : Service {
		private const string TAG = "DreamClockWidgetUpdateService";

		public const string DREAMCLOCK_WIDGET_UPDATE_TIME_ACTION = "org.obvador.dreamclock.widget.updatetime";
		public const string DREAMCLOCK_WIDGET_RELOAD_MODEL_ACTION = "org.obvador.dreamclock.widget.reload";
		public const string DREAMCLOCK_WIDGET_ADD_CANCELLED_ACTION = "org.obvador.dreamclock.widget.cancelled";

		// Widget ids left out of every update. The list is loaded from settings on the first start
		// command and again after the add-cancelled action sets check_for_cancelled_ids. The
		// reload action can append to it.
		private ICollection<int> cancelled_widget_ids;
		private bool check_for_cancelled_ids = true;

		private AlarmManager alarm_manager;
		// The alarm intent created most recently, kept so that RescheduleAlarm can cancel the
		// pending alarm before arming a new one.
		private PendingIntent alarm_manager_pending_intent;

		private ScreenReceiver screen_receiver;

		private Android.Graphics.Canvas clock_canvas = new Android.Graphics.Canvas();

		private Android.OS.Handler handler = new Android.OS.Handler();

		private Bitmap home_bitmap = null;
		private Bitmap keyguard_bitmap = null;

		// Guards the clocks, presenters, bitmaps, shared canvas and last size, which the
		// start-command thread and thread-pool work items both touch.
		private readonly object monitor = new Object();

		private DreamClock.Widgets.DreamClock home_dream_clock = null;
		private DreamClock.Widgets.DreamClock keyguard_dream_clock = null;

		private DreamClockConfigurationPresenter home_presenter = null;
		private DreamClockConfigurationPresenter keyguard_presenter = null;

		// Size of the clock laid out most recently, compared against the cached bitmap to decide
		// whether that bitmap must be replaced.
		private int last_width;
		private int last_height;

		// Every path returns Sticky, so the system may restart the service with a null intent.
		public override StartCommandResult OnStartCommand (Intent intent, StartCommandFlags flags, int startId) {
			if (this.check_for_cancelled_ids) {
				this.check_for_cancelled_ids = false;
				this.cancelled_widget_ids = (DreamApplication.Instance.ClockSettings as DreamClockSettings).CancelledWidgetIds;
			}

			int[] ids = GetAppWidgetIds ();
			// With no live widgets nothing is drawn and no alarm is re-armed, so the timer chain
			// stops until another intent arrives.
			if (ids == null || ids.Length == 0) {
				return StartCommandResult.Sticky;
			}

			// While the screen is off the alarm is also not re-armed. ScreenReceiver restarts the
			// chain when the screen comes back on.
			if (!this.screen_receiver.ScreenOn) {
				return StartCommandResult.Sticky;
			}

			// Re-arming happens before the null check, so a sticky restart with a null intent
			// still keeps the timer running.
			RescheduleAlarm ();
			if (intent == null) {
				return StartCommandResult.Sticky;
			}
			if (intent.Action == DREAMCLOCK_WIDGET_UPDATE_TIME_ACTION) {
				UpdateTime ();
			} else if (intent.Action == DREAMCLOCK_WIDGET_RELOAD_MODEL_ACTION) {
				// Clearing both clocks makes CreateWidgetRemoteViews rebuild them, and their
				// presenters, from the current settings on the next render.
				lock (monitor) {
					this.home_dream_clock = null;
					this.keyguard_dream_clock = null;
				}

				if (intent.HasExtra ("appWidgetId")) {
					this.cancelled_widget_ids.Add (intent.GetIntExtra ("appWidgetId", 0));
				}

				UpdateTime ();	
			} else if (intent.Action == DREAMCLOCK_WIDGET_ADD_CANCELLED_ACTION) {
				// Only sets the flag. The ids are reloaded at the start of the next start command.
				this.check_for_cancelled_ids = true;
			} else if (intent.Action == "com.google.android.apps.dashclock.action.EXTENSIONS_CHANGED") {
				UpdateDashClockData ();
			}

			// Release the wake lock provided by the WakefulBroadcastReceiver.
			WakefulBroadcastReceiver.CompleteWakefulIntent (intent);

			return StartCommandResult.Sticky;
		}

		// On versions above JellyBeanMr2, schedules an update 500 ms later so the service is
		// started again after its task is removed.
		public override void OnTaskRemoved (Intent rootIntent) {
			base.OnTaskRemoved (rootIntent);
			if (Build.VERSION.SdkInt > BuildVersionCodes.JellyBeanMr2) {
				CreateUpdateTimePendingIntent ((int) Java.Lang.JavaSystem.CurrentTimeMillis ());
				alarm_manager = alarm_manager ?? GetSystemService (Context.AlarmService) as AlarmManager;
				alarm_manager.Set (AlarmType.ElapsedRealtime, SystemClock.ElapsedRealtime() + 500, alarm_manager_pending_intent);
			}
		}

		// Besides returning the intent, stores it in alarm_manager_pending_intent. RescheduleAlarm
		// relies on that field and ignores the return value.
		private PendingIntent CreateUpdateTimePendingIntent(int requestCode) {
			// Build the intent to call the service
			Intent intent = new Intent(this.ApplicationContext, typeof(DreamClockWidgetUpdateService));
			intent.SetPackage (this.PackageName);
			intent.SetFlags(ActivityFlags.FromBackground);
			intent.SetAction(DREAMCLOCK_WIDGET_UPDATE_TIME_ACTION);

			// Update the widgets via the service
			alarm_manager_pending_intent = PendingIntent.GetService(this.ApplicationContext, requestCode, intent, PendingIntentFlags.OneShot);
			return alarm_manager_pending_intent;
		}

		private void RescheduleAlarm() {
			if (alarm_manager == null) {
				alarm_manager = GetSystemService (Context.AlarmService) as AlarmManager;
			}
			if (alarm_manager_pending_intent != null) {
				alarm_manager.Cancel(alarm_manager_pending_intent);
			}

			// The second hand is known only after the clocks are built, so until the first render
			// the per-minute cadence applies.
			bool hasSecondHand = false;
			if ((this.home_dream_clock != null && this.home_dream_clock.DisplaySeconds) || (this.keyguard_dream_clock != null && this.keyguard_dream_clock.DisplaySeconds)) {
				hasSecondHand = true;
			}

			// The next tick is aligned to a boundary. Without seconds at 10:15:42, offset = 60000
			// - 42000 = 18000 ms, reaching the next minute (milliseconds are ignored). With
			// seconds at .250, offset = 1000 - 250 = 750 ms, reaching the next whole second.
			int delay = (hasSecondHand ? 1000 : 60000);
			int offset = 0;
			if (!hasSecondHand) {
				offset = delay - DateTime.Now.Second * 1000;
			} else {
				offset = delay - DateTime.Now.Millisecond;
			}

			// The delay (1000 or 60000) doubles as the request code.
			CreateUpdateTimePendingIntent(delay);
			// Rtc uses wall-clock time and does not wake a sleeping device.
			alarm_manager.Set (AlarmType.Rtc, Java.Lang.JavaSystem.CurrentTimeMillis() + offset, alarm_manager_pending_intent);
		}

		public override void OnCreate ()
		{
			base.OnCreate ();

			// The screen receiver is registered here and unregistered in OnDestroy, so it lives
			// exactly as long as the service.
			this.screen_receiver = new ScreenReceiver (this);
			IntentFilter intent_filter = new IntentFilter ();
			intent_filter.AddAction (Intent.ActionScreenOn);
			intent_filter.AddAction (Intent.ActionScreenOff);
			RegisterReceiver (this.screen_receiver, intent_filter);
		}

		public override void OnDestroy ()
		{
			UnregisterReceiver (this.screen_receiver);
			base.OnDestroy ();
		}

		// The service is only started, never bound.
		public override IBinder OnBind (Intent intent) {
			return null;
		}

		// Returns the provider's widget ids minus the cancelled ones. It returns an empty array
		// rather than null.
		private int[] GetAppWidgetIds() {
			var appWidgetManager = AppWidgetManager.GetInstance (this);
			var appWidgetIds = appWidgetManager.GetAppWidgetIds (new ComponentName(this, Java.Lang.Class.FromType(typeof(DreamClockWidgetProvider))));

			List<int> ids = new List<int> (appWidgetIds);
			foreach (int id in this.cancelled_widget_ids) {
				if (ids.Contains (id)) {
					ids.Remove (id);
				}
			}
			return ids.ToArray ();
		}

		// Tells the DashClock list on every live widget to fetch its items again.
		private void UpdateDashClockData() {
			int[] ids = GetAppWidgetIds ();
			if (ids != null && ids.Length > 0) {
				var appWidgetManager = AppWidgetManager.GetInstance (this);
				appWidgetManager.NotifyAppWidgetViewDataChanged (ids, Resource.Id.dashclock_data);
			}
		}

		// Each widget is rendered independently. The widget updates land asynchronously, after the
		// background drawing finishes.
		private void UpdateTime() {
			var appWidgetManager = AppWidgetManager.GetInstance (this);
			int[] appWidgetIds = GetAppWidgetIds ();
			foreach (int widgetId in appWidgetIds) {
				if (DreamClockUtil.IsWidgetOnHomeScreen(this, widgetId)) {
					CreateWidgetRemoteViews (true, widgetId, (RemoteViews rv) => {
						appWidgetManager.UpdateAppWidget(widgetId, rv);
					});
				} else {
					CreateWidgetRemoteViews (false, widgetId, (RemoteViews rv) => {
						appWidgetManager.UpdateAppWidget(widgetId, rv);
					});
				}
			}
		}

		// A home-screen call whose home clock already exists falls into the else-if, which builds
		// the keyguard clock if it is missing.
		private void CreateWidgetRemoteViews (bool isHomeScreen, int widgetId, System.Action<RemoteViews> completed) {
			// Screen size
			int width = this.Resources.DisplayMetrics.WidthPixels;
			int height = this.Resources.DisplayMetrics.HeightPixels;

			lock (this.monitor) {
				if (isHomeScreen && this.home_dream_clock == null) {
					this.home_dream_clock = new DreamClock.Widgets.DreamClock (this, false);
					this.home_presenter = new DreamClockConfigurationPresenter (null, this.home_dream_clock, DreamApplication.Instance.ClockSettings, DreamClockSettings.HOMESCREEN_CLOCK_MODEL_ID);
				} else if (this.keyguard_dream_clock == null) {
					this.keyguard_dream_clock = new DreamClock.Widgets.DreamClock(this, false);
					this.keyguard_presenter = new DreamClockConfigurationPresenter (null, this.keyguard_dream_clock, DreamApplication.Instance.ClockSettings, DreamClockSettings.KEYGUARD_CLOCK_MODEL_ID);
				}
			}

			System.Threading.ThreadPool.QueueUserWorkItem((state) => {
				DreamClock.Widgets.DreamClock dreamClock = null;
				RemoteViews remoteViews = null;

				DreamClockConfigurationPresenter presenter = null;

				lock (this.monitor) {
					dreamClock = isHomeScreen ? this.home_dream_clock : this.keyguard_dream_clock;
					presenter = isHomeScreen ? this.home_presenter : this.keyguard_presenter;

					// The clock can be null if a reload cleared it after this item was queued. In
					// that case the callback receives null immediately.
					if (dreamClock == null) {
						if (completed != null) {
							completed (null);
						}
						return;
					}
					// Copies the stored model settings into the clock before drawing.
					presenter.UpdateClockFromModel ();

					// Update the time in the view
					dreamClock.UpdateTime(false);

					// Re-Measure
					dreamClock.Measure (View.MeasureSpec.MakeMeasureSpec (width, Android.Views.MeasureSpecMode.AtMost), View.MeasureSpec.MakeMeasureSpec (height, Android.Views.MeasureSpecMode.AtMost));
					// Laying out at the origin with the measured size makes Width and Height equal
					// the measured values used below.
					dreamClock.Layout (0, 0, dreamClock.MeasuredWidth, dreamClock.MeasuredHeight);

					this.last_width = dreamClock.Width;
					this.last_height = dreamClock.Height;

					// Draw to a bitmap to give the clock widget something to show
					var clockModel = isHomeScreen ? DreamClockSettings.HOMESCREEN_CLOCK_MODEL_ID : DreamClockSettings.KEYGUARD_CLOCK_MODEL_ID;
					bool hasDashClockData = DreamApplication.Instance.ClockSettings.GetClockModel (clockModel).DisplayDashClockData;

					// The layout resource depends on the widget's current size and on whether
					// DashClock data is shown.
					int layout = DreamClockUtil.GetLayoutForCurrentWidgetSize(this, widgetId, hasDashClockData);

					remoteViews = new RemoteViews(PackageName, layout);

					Bitmap bitmap = isHomeScreen ? this.home_bitmap : this.keyguard_bitmap;

					// Cache the bitmap for each of the clocks
					if (bitmap == null || bitmap.Width != this.last_width || bitmap.Height != this.last_height) {
						bitmap = Bitmap.CreateBitmap (this.Resources.DisplayMetrics, dreamClock.Width, dreamClock.Height, Bitmap.Config.Argb8888);
						if (isHomeScreen) {
							this.home_bitmap = bitmap;
						} else {
							this.keyguard_bitmap = bitmap;
						}
					}

					this.clock_canvas.SetBitmap (bitmap);
					// The reused bitmap still holds the previous frame, so it is cleared to
					// transparent first.
					this.clock_canvas.DrawColor (Color.Transparent, PorterDuff.Mode.Clear);
					dreamClock.Draw (this.clock_canvas);

					// Write a new version of the file for the uri to pick up
					string fileName = isHomeScreen ? "home_screen.png" : "keyguard.png";
					// The file is overwritten on every render, and the image view loads it through
					// the DreamClockFaceProvider URI. PNG is lossless, so the quality argument of
					// 0 is ignored.
					using (var stream = OpenFileOutput(fileName, FileCreationMode.WorldReadable)) {
						bitmap.Compress (Bitmap.CompressFormat.Png, 0, stream);
					}

					// Add a param to refresh the URI. There may be an issue with caching these images
					Dictionary<string, string> interpolations = new Dictionary<string, string>(1);
					interpolations.Add ("faceType", isHomeScreen ? "homescreen" : "keyguard");
					remoteViews.SetImageViewUri(Resource.Id.clock_widget, DreamClockFaceProvider.GenerateUriForCurrent(interpolations));

					// Set up the settings button on the widget.
					Intent intent = new Intent (this, typeof(MainActivity));
					intent.PutExtra (MainActivity.EXTRA_IS_HOMESCREEN, isHomeScreen);

					// Separate request codes keep the home and keyguard PendingIntents apart.
					// UpdateCurrent refreshes the EXTRA_IS_HOMESCREEN extra on an existing
					// PendingIntent.
					int requestCode = isHomeScreen ? 100 : 101;
					remoteViews.SetOnClickPendingIntent(Resource.Id.clock_widget, PendingIntent.GetActivity(this, requestCode, intent, PendingIntentFlags.UpdateCurrent));

					if (hasDashClockData) {
						Intent dashClockServiceIntent = new Intent (this, typeof(DashClockDataRemoteViewsService));
						dashClockServiceIntent.PutExtra ("appWidgetId", widgetId);
						// Extras do not count in Intent equality, so setting data from the
						// intent's own URI gives each widget a distinct adapter intent.
						dashClockServiceIntent.SetData (Android.Net.Uri.Parse (dashClockServiceIntent.ToUri (IntentUriType.Scheme)));

						remoteViews.SetViewVisibility (Resource.Id.dashclock_data, ViewStates.Visible);
						remoteViews.SetRemoteAdapter (Resource.Id.dashclock_data, dashClockServiceIntent);

						// The list fills this template with per-item data when an item is clicked.
						var dashclockPendingIntent = PendingIntent.GetActivity(this, 0, new Intent(this, typeof(Com.Google.Android.Apps.Dashclock.WidgetClickProxyActivity)), PendingIntentFlags.UpdateCurrent);
						remoteViews.SetPendingIntentTemplate(Resource.Id.dashclock_data, dashclockPendingIntent);

					} else {
						remoteViews.SetViewVisibility (Resource.Id.dashclock_data, ViewStates.Gone);
					}
				}

				// The callback is posted outside the lock, and remoteViews may be null here.
				if (completed != null) {
					handler.Post (() => {
						completed(remoteViews);
					});
				}
			});
		}

		// ScreenOn starts as true. Any action other than screen-off counts as screen-on, which
		// redraws the widgets, refreshes DashClock data and restarts the alarm chain.
		private class ScreenReceiver : BroadcastReceiver {

			private DreamClockWidgetUpdateService service;

			public bool ScreenOn = true;

			public ScreenReceiver (DreamClockWidgetUpdateService service) {
				this.service = service;
			}

			public override void OnReceive (Context context, Intent intent)
			{
				if (intent.Action == Intent.ActionScreenOff) {
					ScreenOn = false;
				} else {
					ScreenOn = true;
					service.UpdateTime ();
					service.UpdateDashClockData ();
					service.RescheduleAlarm ();
				}
			}
		}
	}
}
