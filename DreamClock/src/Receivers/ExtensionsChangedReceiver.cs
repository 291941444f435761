using System;
using Android.App;
using Android.Content;
using Android.Appwidget;
using Android.Widget;
using DreamClock.Services;

namespace DreamClock.Receivers
{
	// receives com.google.android.apps.dashclock.action.EXTENSIONS_CHANGED 
	// just updates any of the DreamClockProviders attached, so put it in the receiver so we can notify the provider remotely
	[BroadcastReceiver]
	[IntentFilter(new [] {ExtensionsChangedReceiver.DASHCLOCK_EXTENSION_DATA_UPDATE})]
	public class ExtensionsChangedReceiver : BroadcastReceiver
	{		
		public const string DASHCLOCK_EXTENSION_DATA_UPDATE = "com.google.android.apps.dashclock.action.EXTENSIONS_CHANGED";

		public override void OnReceive (Context context, Intent intent)
		{
			if (intent.Action == DASHCLOCK_EXTENSION_DATA_UPDATE) {
				var updateIntent = new Intent (context, typeof(DreamClockWidgetUpdateService));
				// The same action is forwarded so that the update service's action checks route it
				// to UpdateDashClockData.
				updateIntent.SetAction (intent.Action);
				context.StartService (updateIntent);
			}
		}
	}
}
