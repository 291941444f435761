// Stand-in for the Android platform (Mono.Android): intents, intent filters and component names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.OS;
using StandIn;
using Uri = Android.Net.Uri;

namespace Android.Content
{
	public class Intent : Java.Lang.Object
	{
		public const string ActionMain = "android.intent.action.MAIN";
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionChooser = "android.intent.action.CHOOSER";
		public const string ActionSetWallpaper = "android.intent.action.SET_WALLPAPER";
		public const string ActionScreenOn = "android.intent.action.SCREEN_ON";
		public const string ActionScreenOff = "android.intent.action.SCREEN_OFF";
		public const string ExtraIntent = "android.intent.extra.INTENT";
		public const string ExtraTitle = "android.intent.extra.TITLE";

		Bundle extras;

		public Intent ()
		{
		}

		public Intent (string action)
		{
			Action = action;
		}

		public Intent (string action, Uri uri)
		{
			Action = action;
			Data = uri;
		}

		public Intent (Context packageContext, Type type)
		{
			Component = new ComponentName (packageContext.PackageName, Device.ClassName (type));
		}

		public Intent (Intent o)
		{
			Action = o.Action;
			Data = o.Data;
			Package = o.Package;
			Component = o.Component;
			Flags = o.Flags;
			if (o.extras != null)
				extras = new Bundle (o.extras);
		}

		public string Action { get; private set; }
		public Uri Data { get; private set; }
		public string Package { get; private set; }
		public ComponentName Component { get; private set; }
		public ActivityFlags Flags { get; private set; }
		public Bundle Extras => extras;

		public Intent SetAction (string action)
		{
			Action = action;
			return this;
		}

		public Intent SetData (Uri data)
		{
			Data = data;
			return this;
		}

		public Intent SetPackage (string packageName)
		{
			Package = packageName;
			return this;
		}

		public Intent SetComponent (ComponentName component)
		{
			Component = component;
			return this;
		}

		public Intent SetFlags (ActivityFlags flags)
		{
			Flags = flags;
			return this;
		}

		internal Intent Put (string name, object value)
		{
			(extras = extras ?? new Bundle ()).map [name] = value;
			return this;
		}

		public Intent PutExtra (string name, int value) => Put (name, value);
		public Intent PutExtra (string name, bool value) => Put (name, value);
		public Intent PutExtra (string name, int [] value) => Put (name, value);

		public bool HasExtra (string name) => extras != null && extras.ContainsKey (name);
		public int GetIntExtra (string name, int defaultValue) => extras == null ? defaultValue : extras.GetInt (name, defaultValue);
		public int [] GetIntArrayExtra (string name) => extras?.GetIntArray (name);

		public static Intent CreateChooser (Intent target, string title)
		{
			return new Intent (ActionChooser).Put (ExtraIntent, target).Put (ExtraTitle, title);
		}

		public bool FilterEquals (Intent other)
		{
			return other != null && Action == other.Action && Equals (Data, other.Data) && Package == other.Package
				&& Component?.FlattenToString () == other.Component?.FlattenToString ();
		}

		internal void FillIn (Intent other)
		{
			Action = Action ?? other.Action;
			Data = Data ?? other.Data;
			Package = Package ?? other.Package;
			if (other.extras != null)
				foreach (var e in other.extras.map)
					if (!HasExtra (e.Key))
						Put (e.Key, e.Value);
		}

		/// <summary>
		/// The flags are ignored, so the intent: form is always produced. Only string, bool, int
		/// and long extras are written, whereas Android also writes byte, char, double, float and
		/// short ones.
		/// </summary>
		public string ToUri (IntentUriType flags)
		{
			var uri = new StringBuilder ("intent:");
			string scheme = null;
			if (Data != null) {
				scheme = Data.Scheme;
				uri.Append (scheme == null ? Data.ToString () : Data.ToString ().Substring (scheme.Length + 1));
			}
			uri.Append ("#Intent;");
			void Add (string key, object value)
			{
				if (value != null)
					uri.Append (key).Append ('=').Append (Uri.Encode (value.ToString ()).Replace ("%2F", "/")).Append (';');
			}
			Add ("scheme", scheme);
			Add ("action", Action);
			if (Flags != 0)
				uri.Append ("launchFlags=0x").Append (((int) Flags).ToString ("x")).Append (';');
			Add ("package", Package);
			Add ("component", Component?.FlattenToString ());
			if (extras != null)
				foreach (var e in extras.map) {
					string type = e.Value is string ? "S" : e.Value is bool ? "B" : e.Value is int ? "i" : e.Value is long ? "l" : null;
					if (type != null)
						Add (type + "." + Uri.Encode (e.Key), e.Value is bool b ? (b ? "true" : "false") : e.Value);
				}
			return uri.Append ("end").ToString ();
		}

		/// <summary>
		/// The flags are ignored here, whereas Android uses them to decide whether the intent: form
		/// is expected.
		/// </summary>
		public static Intent ParseUri (string uri, IntentUriType flags)
		{
			int hash = uri.LastIndexOf ("#Intent;");
			if (!uri.StartsWith ("intent:") || hash < 0)
				return new Intent (ActionView, Uri.Parse (uri));
			var intent = new Intent ();
			string scheme = null, data = uri.Substring (7, hash - 7);
			foreach (var part in uri.Substring (hash + 8).Split (';')) {
				int eq = part.IndexOf ('=');
				if (eq < 0)
					continue;
				string key = part.Substring (0, eq), value = Uri.Decode (part.Substring (eq + 1));
				switch (key) {
				case "scheme": scheme = value; break;
				case "action": intent.Action = value; break;
				case "package": intent.Package = value; break;
				case "component": intent.Component = ComponentName.UnflattenFromString (value); break;
				case "launchFlags": intent.Flags = (ActivityFlags) Convert.ToInt32 (value.Replace ("0x", ""), 16); break;
				default:
					if (key.Length > 2 && key [1] == '.') {
						string name = Uri.Decode (key.Substring (2));
						switch (key [0]) {
						case 'S': intent.Put (name, value); break;
						case 'B': intent.Put (name, value == "true"); break;
						case 'i': intent.Put (name, int.Parse (value)); break;
						case 'l': intent.Put (name, long.Parse (value)); break;
						}
					}
					break;
				}
			}
			if (data.Length > 0)
				intent.Data = Uri.Parse (scheme == null ? data : scheme + ":" + data);
			return intent;
		}

		public override string ToString ()
		{
			return "Intent { " + string.Join (" ", new [] { Action == null ? null : "act=" + Action, Data == null ? null : "dat=" + Data,
				Component == null ? null : "cmp=" + Component.FlattenToString () }.Where (s => s != null)) + " }";
		}
	}

	public class IntentFilter : Java.Lang.Object
	{
		readonly List<string> actions = new List<string> ();

		public IntentFilter ()
		{
		}

		public void AddAction (string action)
		{
			actions.Add (action);
		}

		public bool HasAction (string action)
		{
			return actions.Contains (action);
		}
	}

	public sealed class ComponentName : Java.Lang.Object
	{
		public ComponentName (string pkg, string cls)
		{
			PackageName = pkg;
			ClassName = cls;
		}

		public ComponentName (Context pkg, Java.Lang.Class cls) : this (pkg.PackageName, Device.ClassName (cls.Type))
		{
		}

		public string PackageName { get; }
		public string ClassName { get; }

		public string FlattenToString ()
		{
			return PackageName + "/" + ClassName;
		}

		public static ComponentName UnflattenFromString (string str)
		{
			int slash = str.IndexOf ('/');
			if (slash < 0)
				return null;
			string pkg = str.Substring (0, slash), cls = str.Substring (slash + 1);
			return new ComponentName (pkg, cls.StartsWith (".") ? pkg + cls : cls);
		}

		public override string ToString ()
		{
			return "ComponentInfo{" + FlattenToString () + "}";
		}
	}

	public interface IServiceConnection
	{
		void OnServiceConnected (ComponentName name, IBinder service);
		void OnServiceDisconnected (ComponentName name);
	}

	public class DialogClickEventArgs : EventArgs
	{
		/// <summary>
		/// The which value is dropped, whereas Android's DialogClickEventArgs exposes it as Which.
		/// </summary>
		public DialogClickEventArgs (int which)
		{
		}
	}

	[Flags]
	public enum ActivityFlags
	{
		FromBackground = 0x4,
		SingleTop = 0x20000000,
	}

	public enum IntentUriType
	{
		Scheme = 1,
	}

	[Flags]
	public enum Bind
	{
		AutoCreate = 1,
	}

	[Flags]
	public enum FileCreationMode
	{
		Private = 0,
		WorldReadable = 1,
	}
}
