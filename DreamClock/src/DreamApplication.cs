/*
 * Application object that exposes itself through a static instance and creates the settings store
 * in OnCreate; both stay null until OnCreate has run.
 */
using System;
using Android.App;
using Android.Runtime;
using DreamClock.Local;

namespace DreamClock
{
	[Application]
	public class DreamApplication : Application
	{
		public static DreamApplication Instance { get; private set; }

		public IDreamClockModelStore ClockSettings { get; private set; }

		public DreamApplication (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		public override void OnCreate ()
		{
			base.OnCreate ();
			Instance = this;
			ClockSettings = new DreamClockSettings (this);
		}
	}
}
