/*
 * Service connection that keeps the bound binder, reads the data provider's visible extension list
 * from it on connect, and then raises Connected. IsConnected only reflects whether a binder is
 * held, and a disconnect leaves the last list in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Com.Google.Android.Apps.Dashclock.Api;

namespace DreamClock.Services
{
	public class DashClockServiceConnection : Java.Lang.Object, IServiceConnection
	{
		IBinder binder;

		public event Action Connected;

		public bool IsConnected
		{
			get {
				return binder != null;
			}
		}

		public IList<VisibleExtension> VisibleExtensions { get; private set; }

		public void OnServiceConnected (ComponentName name, IBinder service)
		{
			binder = service;
			RefreshVisibleExtensions ();
			var handler = Connected;
			if (handler != null)
				handler ();
		}

		public void OnServiceDisconnected (ComponentName name)
		{
			binder = null;
		}

		public void RefreshVisibleExtensions ()
		{
			var extensions = IDashClockDataProviderStub.AsInterface (binder).GetVisibleExtensionData ();
			// A null result from the provider leaves the list null rather than empty.
			VisibleExtensions = extensions == null ? null : extensions.Cast<VisibleExtension> ().ToList ();
		}
	}
}
