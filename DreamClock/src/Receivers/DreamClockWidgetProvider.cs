/*
 * Home-screen widget receiver that starts the widget update service with its update-time action
 * whenever a widget update broadcast arrives or a widget's options change. The widget IDs and
 * options are not passed on.
 */
using Android.App;
using Android.Appwidget;
using Android.Content;
using Android.OS;
using DreamClock.Services;

namespace DreamClock.Receivers
{
	[BroadcastReceiver]
	[IntentFilter (new [] { "android.appwidget.action.APPWIDGET_UPDATE" })]
	[MetaData ("android.appwidget.provider", Resource = "@xml/dream_clock_widget")]
	public class DreamClockWidgetProvider : AppWidgetProvider
	{
		public override void OnUpdate (Context context, AppWidgetManager appWidgetManager, int[] appWidgetIds)
		{
			StartUpdate (context);
		}

		public override void OnAppWidgetOptionsChanged (Context context, AppWidgetManager appWidgetManager, int appWidgetId, Bundle newOptions)
		{
			StartUpdate (context);
		}

		// Both callbacks share this method, so every trigger sends the same request for a full
		// update.
		static void StartUpdate (Context context)
		{
			var intent = new Intent (context, typeof (DreamClockWidgetUpdateService));
			intent.SetAction (DreamClockWidgetUpdateService.DREAMCLOCK_WIDGET_UPDATE_TIME_ACTION);
			context.StartService (intent);
		}
	}
}
