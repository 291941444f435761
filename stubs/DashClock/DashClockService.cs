// Stand-in for the DashClock app (net.nurik.roman.dashclock): its data service, holding the extensions published to it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Com.Google.Android.Apps.Dashclock.Api;

namespace DashClock
{
	[Service]
	[IntentFilter (new[] { "com.google.android.apps.dashclock.action.BIND_SERVICE" })]
	public class DashClockService : Service
	{
		const string ActionExtensionsChanged = "com.google.android.apps.dashclock.action.EXTENSIONS_CHANGED";

		static readonly List<VisibleExtension> extensions = new List<VisibleExtension> ();
		static Android.Net.Uri icon_uri;

		public static void Publish (string title, string status, string body, bool clickable = true)
		{
			// Every published row gets the same generated white icon and, when clickable, a view
			// intent built from its title; in DashClock these come from the extension that
			// publishes the data.
			var data = new ExtensionData {
				status = status,
				expanded_title = title,
				expanded_body = body,
				icon_uri = IconUri (),
				click_intent = !clickable ? null : new Intent (Intent.ActionView, Android.Net.Uri.Parse ("https://example.org/" + Uri.EscapeDataString (title))),
			};
			var extension = new VisibleExtension (data, new ComponentName ("net.nurik.roman.dashclock", "net.nurik.roman.dashclock.extension." + title));
			lock (extensions) {
				int i = extensions.FindIndex (e => e.Data ().ExpandedTitle () == title);
				if (i < 0)
					extensions.Add (extension);
				else
					extensions [i] = extension;
			}
			Android.App.Application.Context.SendBroadcast (new Intent (ActionExtensionsChanged));
		}

		static Android.Net.Uri IconUri ()
		{
			if (icon_uri == null) {
				string path = System.IO.Path.Combine (System.IO.Path.GetTempPath (), "dashclock-icon-" + System.Environment.ProcessId + ".png");
				using (var bitmap = Bitmap.CreateBitmap (24, 24, Bitmap.Config.Argb8888)) {
					new Canvas (bitmap).DrawColor (Color.White);
					using (var stream = File.Create (path))
						bitmap.Compress (Bitmap.CompressFormat.Png, 100, stream);
				}
				icon_uri = Android.Net.Uri.Parse ("file://" + path);
			}
			return icon_uri;
		}

		public override IBinder OnBind (Intent intent)
		{
			return new DataProviderBinder ();
		}

		class DataProviderBinder : Binder
		{
			const string descriptor = "com.google.android.apps.dashclock.api.IDashClockDataProvider";

			protected override bool OnTransact (int code, Parcel data, Parcel reply, int flags)
			{
				switch (code) {
				case 1:
					data.EnforceInterface (descriptor);
					reply.WriteNoException ();
					lock (extensions)
						reply.WriteTypedList (new JavaList (extensions.ToList ()));
					return true;
				case 2:
					data.EnforceInterface (descriptor);
					reply.WriteNoException ();
					return true;
				default:
					return base.OnTransact (code, data, reply, flags);
				}
			}
		}
	}
}
