// Stand-in for the Android platform (Mono.Android): application, services, receivers, providers and their manifest attributes.
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Database;
using Android.OS;
using Android.Runtime;
using Android.Views;
using StandIn;
using Uri = Android.Net.Uri;

namespace StandIn
{
	[AttributeUsage (AttributeTargets.Class, Inherited = false)]
	public abstract class ComponentAttribute : Attribute
	{
		public string Name { get; set; }
		public string Label { get; set; }
		public string Theme { get; set; }
		public string Permission { get; set; }
		public bool Exported { get; set; }
	}
}

namespace Android.App
{
	[AttributeUsage (AttributeTargets.Class, Inherited = false)]
	public sealed class ApplicationAttribute : ComponentAttribute
	{
	}

	[AttributeUsage (AttributeTargets.Class, Inherited = false)]
	public sealed class ActivityAttribute : ComponentAttribute
	{
		public bool MainLauncher { get; set; }
		public LaunchMode LaunchMode { get; set; }
	}

	[AttributeUsage (AttributeTargets.Class, Inherited = false)]
	public sealed class ServiceAttribute : ComponentAttribute
	{
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute (string [] actions)
		{
			Actions = actions;
		}

		public string [] Actions { get; }
		public string [] Categories { get; set; }
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public sealed class MetaDataAttribute : Attribute
	{
		public MetaDataAttribute (string name)
		{
			Name = name;
		}

		public string Name { get; }
		public string Resource { get; set; }
		public string Value { get; set; }
	}

	public class Application : Context
	{
		protected Application (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		public static Android.Content.Context Context => Device.Current.App.App;

		public virtual void OnCreate ()
		{
		}
	}

	public abstract class Service : Android.Content.Context
	{
		public virtual void OnCreate ()
		{
		}

		public virtual StartCommandResult OnStartCommand (Intent intent, StartCommandFlags flags, int startId)
		{
			return StartCommandResult.Sticky;
		}

		public abstract IBinder OnBind (Intent intent);

		public virtual bool OnUnbind (Intent intent)
		{
			return false;
		}

		public virtual void OnTaskRemoved (Intent rootIntent)
		{
		}

		public virtual void OnDestroy ()
		{
		}
	}

	public enum StartCommandResult
	{
		Sticky = 1,
	}

	[Flags]
	public enum StartCommandFlags
	{
	}
}

namespace Android.Content
{
	[AttributeUsage (AttributeTargets.Class, Inherited = false)]
	public sealed class BroadcastReceiverAttribute : ComponentAttribute
	{
	}

	[AttributeUsage (AttributeTargets.Class, Inherited = false)]
	public sealed class ContentProviderAttribute : ComponentAttribute
	{
		public ContentProviderAttribute (string [] authorities)
		{
			Authorities = authorities;
		}

		public string [] Authorities { get; }
	}

	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		public abstract void OnReceive (Context context, Intent intent);
	}

	public abstract class ContentProvider : Java.Lang.Object
	{
		public abstract bool OnCreate ();

		public virtual ParcelFileDescriptor OpenFile (Uri uri, string mode)
		{
			// Throws Java.IO.IOException, whereas Android's ContentProvider throws
			// FileNotFoundException, a subclass of it, with this message.
			throw new Java.IO.IOException ("No files supported by provider at " + uri);
		}

		public virtual AssetFileDescriptor OpenAssetFile (Uri uri, string mode)
		{
			// Does not check for a null descriptor. Android gives null when OpenFile returns null,
			// but here an AssetFileDescriptor wrapping null comes back.
			return new AssetFileDescriptor (OpenFile (uri, mode), 0, AssetFileDescriptor.UnknownLength);
		}

		public abstract int Delete (Uri uri, string selection, string [] selectionArgs);
		public abstract string GetType (Uri uri);
		public abstract Uri Insert (Uri uri, ContentValues values);
		public abstract ICursor Query (Uri uri, string [] projection, string selection, string [] selectionArgs, string sortOrder);
		public abstract int Update (Uri uri, ContentValues values, string selection, string [] selectionArgs);
	}

	public class ContentResolver : Java.Lang.Object
	{
		public ParcelFileDescriptor OpenFileDescriptor (Uri uri, string mode)
		{
			// A file URI is always opened read-only here, whatever mode asks for, unlike Android,
			// which honours the mode.
			if (uri.Scheme == "file")
				return ParcelFileDescriptor.Open (new Java.IO.File (uri.Path), ParcelFileMode.ReadOnly);
			var provider = Device.Current.Provider (uri.Authority) ?? throw new Java.IO.IOException ("No content provider: " + uri);
			return provider.OpenAssetFile (uri, mode)?.ParcelFileDescriptor;
		}
	}

	public sealed class ContentValues : Java.Lang.Object
	{
	}

	public interface ISharedPreferences
	{
		string GetString (string key, string defValue);
		bool GetBoolean (string key, bool defValue);
		ISharedPreferencesEditor Edit ();
	}

	public interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor PutString (string key, string value);
		ISharedPreferencesEditor PutBoolean (string key, bool value);
		bool Commit ();
	}
}

namespace Android.Content.Res
{
	public class AssetFileDescriptor : Java.Lang.Object
	{
		public const long UnknownLength = -1;

		public AssetFileDescriptor (ParcelFileDescriptor fd, long startOffset, long length)
		{
			// The start offset and length are dropped here, while Android's AssetFileDescriptor
			// keeps and reports both.
			ParcelFileDescriptor = fd;
		}

		public ParcelFileDescriptor ParcelFileDescriptor { get; }
	}
}

namespace Android.Content.PM
{
	public class PackageManager : Java.Lang.Object
	{
		public System.Collections.Generic.IList<ResolveInfo> QueryIntentServices (Intent intent, PackageInfoFlags flags)
		{
			return Device.Current.QueryServices (intent);
		}

		public Intent GetLaunchIntentForPackage (string packageName)
		{
			// Throws NameNotFoundException when the package has no launch intent, whereas Android
			// returns null in that case.
			return Device.Current.LaunchIntent (packageName) ?? throw new NameNotFoundException (packageName);
		}

		public class NameNotFoundException : Java.Lang.Exception
		{
			public NameNotFoundException (string name) : base (name)
			{
			}
		}
	}

	public class ResolveInfo : Java.Lang.Object
	{
	}

	public enum LaunchMode
	{
		Multiple = 0,
		SingleTop = 1,
		SingleInstance = 3,
	}

	[Flags]
	public enum PackageInfoFlags
	{
	}

	[Flags]
	public enum PackageContextFlags
	{
	}
}

namespace Android.Database
{
	public interface ICursor
	{
	}
}

namespace Android.Service.Dreams
{
	public class DreamService : Android.App.Service
	{
		internal readonly Window window;

		public DreamService ()
		{
			window = new Window (this);
		}

		public bool Interactive { get; set; }
		public bool Fullscreen { get; set; }

		public void SetContentView (View view)
		{
			var decor = (ViewGroup) window.DecorView;
			decor.RemoveAllViews ();
			decor.AddView (view, new ViewGroup.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
		}

		public virtual void OnAttachedToWindow ()
		{
		}

		public virtual void OnDetachedFromWindow ()
		{
		}

		public virtual void OnDreamingStarted ()
		{
		}

		public virtual void OnDreamingStopped ()
		{
		}

		public override IBinder OnBind (Intent intent)
		{
			return null;
		}
	}
}

namespace Android.Support.V4.Content
{
	public abstract class WakefulBroadcastReceiver : BroadcastReceiver
	{
		public static bool CompleteWakefulIntent (Intent intent)
		{
			// Never looks at the intent and always returns false, whereas the support library
			// returns true when it finds and releases the wake lock the intent carries.
			return false;
		}
	}
}

namespace Android.Preferences
{
	public static class PreferenceManager
	{
	}
}

namespace Android.Media
{
	public class AudioManager : Java.Lang.Object
	{
	}
}
