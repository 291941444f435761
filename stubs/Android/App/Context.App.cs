// Stand-in for the Android platform (Mono.Android): the application side of Context (services, activities, broadcasts, files).
using System;
using System.IO;
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using StandIn;

namespace Android.Content
{
	public abstract partial class Context
	{
		public const string AlarmService = "alarm";

		internal Device.Package pkg;

		protected Context ()
		{
		}

		protected Context (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		internal Device.Package Pkg => pkg ?? Device.Current.App;

		public virtual string PackageName => Pkg.Name;
		public virtual PackageManager PackageManager => new PackageManager ();
		public virtual ContentResolver ContentResolver => new ContentResolver ();

		/// <summary>
		/// Any name but the alarm service gives null here, where Android returns the matching
		/// system service.
		/// </summary>
		public virtual Java.Lang.Object GetSystemService (string name)
		{
			return name == AlarmService ? Device.Current.Alarms : null;
		}

		public virtual void StartActivity (Intent intent)
		{
			Device.Current.StartActivity (intent);
		}

		public virtual ComponentName StartService (Intent service)
		{
			return Device.Current.StartService (service);
		}

		public virtual bool BindService (Intent service, IServiceConnection conn, Bind flags)
		{
			return Device.Current.BindService (this, service, conn);
		}

		public virtual void UnbindService (IServiceConnection conn)
		{
			Device.Current.UnbindService (this, conn);
		}

		public virtual void SendBroadcast (Intent intent)
		{
			Device.Current.SendBroadcast (intent);
		}

		public virtual Intent RegisterReceiver (BroadcastReceiver receiver, IntentFilter filter)
		{
			Device.Current.RegisterReceiver (this, receiver, filter);
			return null;
		}

		public virtual void UnregisterReceiver (BroadcastReceiver receiver)
		{
			Device.Current.UnregisterReceiver (receiver);
		}

		/// <summary>
		/// The mode is ignored and the file is always replaced, where Android's Append mode adds to
		/// the existing file.
		/// </summary>
		public virtual Stream OpenFileOutput (string name, FileCreationMode mode)
		{
			string path = Device.Current.FilePath (name);
			return new Device.FileOutput (path);
		}

		public virtual Java.IO.File GetFileStreamPath (string name)
		{
			return new Java.IO.File (Device.Current.FilePath (name));
		}

		public virtual ISharedPreferences GetSharedPreferences (string name, FileCreationMode mode)
		{
			return Device.Current.Preferences (name);
		}

		public virtual Context CreatePackageContext (string packageName, PackageContextFlags flags)
		{
			return Device.Current.FindPackage (packageName)?.App ?? throw new PackageManager.NameNotFoundException (packageName);
		}
	}
}
