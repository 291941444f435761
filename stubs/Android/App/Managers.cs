// Stand-in for the Android platform (Mono.Android): alarms, pending intents, wallpaper, dialogs and toasts.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using StandIn;

namespace Android.App
{
	public class AlarmManager : Java.Lang.Object
	{
		internal readonly List<KeyValuePair<long, PendingIntent>> alarms = new List<KeyValuePair<long, PendingIntent>> ();

		public void Set (AlarmType type, long triggerAtMillis, PendingIntent operation)
		{
			long due = type == AlarmType.Rtc ? triggerAtMillis : Device.Now + triggerAtMillis - SystemClock.ElapsedRealtime ();
			lock (alarms) {
				Cancel (operation);
				alarms.Add (new KeyValuePair<long, PendingIntent> (due, operation));
			}
		}

		public void Cancel (PendingIntent operation)
		{
			lock (alarms)
				alarms.RemoveAll (a => a.Value.Same (operation));
		}
	}

	public enum AlarmType
	{
		Rtc = 1,
		ElapsedRealtime = 3,
	}

	public sealed class PendingIntent : Java.Lang.Object
	{
		internal enum Kind { Activity, Service }

		readonly Context context;
		readonly Kind kind;
		readonly int request_code;
		readonly Intent intent;

		PendingIntent (Context context, Kind kind, int requestCode, Intent intent)
		{
			this.context = context;
			this.kind = kind;
			request_code = requestCode;
			this.intent = new Intent (intent);
		}

		/// <summary>
		/// The flags are ignored: OneShot does not stop later sends, and UpdateCurrent does not
		/// rewrite the extras of an earlier matching PendingIntent, as both do on Android.
		/// </summary>
		public static PendingIntent GetActivity (Context context, int requestCode, Intent intent, PendingIntentFlags flags)
		{
			return new PendingIntent (context, Kind.Activity, requestCode, intent);
		}

		public static PendingIntent GetService (Context context, int requestCode, Intent intent, PendingIntentFlags flags)
		{
			return new PendingIntent (context, Kind.Service, requestCode, intent);
		}

		internal bool Same (PendingIntent other)
		{
			return other.kind == kind && other.request_code == request_code && other.intent.FilterEquals (intent);
		}

		public void Send ()
		{
			Send (null);
		}

		internal void Send (Intent fillIn)
		{
			var i = new Intent (intent);
			if (fillIn != null)
				i.FillIn (fillIn);
			if (kind == Kind.Activity)
				context.StartActivity (i);
			else
				context.StartService (i);
		}

		public override string ToString ()
		{
			return "PendingIntent " + kind + " " + intent;
		}
	}

	[Flags]
	public enum PendingIntentFlags
	{
		UpdateCurrent = 0x8000000,
		OneShot = 0x40000000,
	}

	public class WallpaperManager : Java.Lang.Object
	{
		Context context;

		public static WallpaperManager GetInstance (Context context)
		{
			return new WallpaperManager { context = context };
		}

		public Drawable Drawable => Device.Current.Wallpaper (context);
		public Drawable FastDrawable => Drawable;
		public WallpaperInfo WallpaperInfo => null;
	}

	public sealed class WallpaperInfo : Java.Lang.Object
	{
	}

	public class Dialog : Java.Lang.Object
	{
		internal readonly Context context;
		internal View view;

		public Dialog (Context context)
		{
			this.context = context;
		}

		public virtual void Show ()
		{
			Device.Current.ShowDialog (this);
		}

		public void Dismiss ()
		{
			Device.Current.DismissDialog (this);
		}
	}

	public class AlertDialog : Dialog
	{
		public const int ThemeHoloLight = 3;

		internal string title, message;
		internal readonly string [] buttons = new string [2];
		internal readonly EventHandler<DialogClickEventArgs> [] handlers = new EventHandler<DialogClickEventArgs> [2];

		AlertDialog (Context context) : base (context)
		{
		}

		internal void Click (bool positive)
		{
			var handler = handlers [positive ? 0 : 1];
			if (handler != null)
				Device.Current.Call (() => handler (this, new DialogClickEventArgs (positive ? -1 : -2)));
			Dismiss ();
		}

		public override string ToString ()
		{
			return title + " / " + message + " [" + buttons [1] + "|" + buttons [0] + "]";
		}

		public class Builder : Java.Lang.Object
		{
			readonly AlertDialog dialog;

			public Builder (Context context)
			{
				dialog = new AlertDialog (context);
			}

			public Builder (Context context, int theme) : this (context)
			{
			}

			string Text (int id) => dialog.context.Resources.GetString (id);

			public Builder SetTitle (int titleId) => SetTitle (Text (titleId));
			public Builder SetMessage (int messageId) => SetMessage (Text (messageId));
			public Builder SetPositiveButton (int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton (Text (textId), handler);
			public Builder SetNegativeButton (int textId, EventHandler<DialogClickEventArgs> handler) => SetNegativeButton (Text (textId), handler);

			public Builder SetTitle (string title)
			{
				dialog.title = title;
				return this;
			}

			public Builder SetMessage (string message)
			{
				dialog.message = message;
				return this;
			}

			public Builder SetPositiveButton (string text, EventHandler<DialogClickEventArgs> handler)
			{
				dialog.buttons [0] = text;
				dialog.handlers [0] = handler;
				return this;
			}

			public Builder SetNegativeButton (string text, EventHandler<DialogClickEventArgs> handler)
			{
				dialog.buttons [1] = text;
				dialog.handlers [1] = handler;
				return this;
			}

			/// <summary>
			/// Each call returns the same dialog object, unlike Android, where every Create builds
			/// a new dialog.
			/// </summary>
			public AlertDialog Create ()
			{
				return dialog;
			}

			public AlertDialog Show ()
			{
				dialog.Show ();
				return dialog;
			}
		}
	}
}

namespace Android.Widget
{
	public class Toast : Java.Lang.Object
	{
		string text;

		public static Toast MakeText (Context context, int resId, ToastLength duration)
		{
			return new Toast { text = context.Resources.GetString (resId) };
		}

		public static Toast MakeText (Context context, string text, ToastLength duration)
		{
			return new Toast { text = text };
		}

		public void Show ()
		{
			Device.Current.Toast (text);
		}
	}

	public enum ToastLength
	{
		Short = 0,
		Long = 1,
	}
}
