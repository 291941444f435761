// Stand-in for the DashClock app (net.nurik.roman.dashclock): the activity that starts a widget row's click intent.
using Android.App;
using Android.Content;
using Android.OS;

namespace Com.Google.Android.Apps.Dashclock
{
	[Activity]
	public class WidgetClickProxyActivity : Activity
	{
		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			if (Intent.Data != null)
				StartActivity (Intent.ParseUri (Intent.Data.ToString (), IntentUriType.Scheme));
			Finish ();
		}
	}
}
