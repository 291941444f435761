// Stand-in for a phone running the app: the device that the shell and the tests drive (StandIn.Device).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Android.App;
using Android.Appwidget;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Service.Dreams;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;

namespace StandIn
{
	public class Device : IDisposable
	{
		internal class Package
		{
			public string Name;
			public Assembly Assembly;
			public Application App;
			public readonly List<Component> Components = new List<Component> ();
		}

		internal class Component
		{
			public Package Pkg;
			public Type Type;
			public string ClassName;
			public ComponentAttribute Attribute;
			public string [] Actions;
			public Dictionary<string, string> MetaData;

			public ComponentName Name => new ComponentName (Pkg.Name, ClassName);
			public bool Is<T> () => typeof (T).IsAssignableFrom (Type);
		}

		internal class AppWidget
		{
			public int Id;
			public Component Provider;
			public Activity Configure;
			public RemoteViews Views;
			public readonly Bundle Options = new Bundle ();
			public readonly Dictionary<int, RemoteViewsService.IRemoteViewsFactory> Factories = new Dictionary<int, RemoteViewsService.IRemoteViewsFactory> ();
		}

		// Writes a file whole: a reader sees the old file or the new one, never half of it.
		internal sealed class FileOutput : FileStream
		{
			readonly string dest;

			/// <summary>
			/// Unlike Android's file output, which writes straight into the named file, data goes
			/// to a temporary file next to it and replaces the named file only when the stream is
			/// disposed; a stream that is never disposed leaves the named file as it was.
			/// </summary>
			public FileOutput (string dest) : base (dest + "." + Guid.NewGuid ().ToString ("N") + ".tmp", FileMode.Create)
			{
				this.dest = dest;
			}

			protected override void Dispose (bool disposing)
			{
				base.Dispose (disposing);
				if (disposing && File.Exists (Name))
					File.Move (Name, dest, true);
			}
		}

		sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
		{
			readonly string path;
			readonly Dictionary<string, object> map = new Dictionary<string, object> ();

			public SharedPreferences (string path)
			{
				this.path = path;
				if (File.Exists (path))
					foreach (var e in XElement.Load (path).Elements ())
						map [(string) e.Attribute ("name")] = e.Name == "string" ? e.Value : e.Name == "boolean" ? (object) (bool) e.Attribute ("value") : (int) e.Attribute ("value");
			}

			/// <summary>
			/// A stored value of another type gives defValue here, unlike Android, where GetString
			/// or GetBoolean on a value of a different type throws ClassCastException.
			/// </summary>
			T Get<T> (string key, T defValue)
			{
				lock (map)
					return map.TryGetValue (key, out var v) && v is T t ? t : defValue;
			}

			public string GetString (string key, string defValue) => Get (key, defValue);
			public bool GetBoolean (string key, bool defValue) => Get (key, defValue);
			public ISharedPreferencesEditor Edit () => new Editor (this);

			sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
			{
				readonly SharedPreferences prefs;
				readonly List<Action<Dictionary<string, object>>> edits = new List<Action<Dictionary<string, object>>> ();

				public Editor (SharedPreferences prefs)
				{
					this.prefs = prefs;
				}

				ISharedPreferencesEditor Edit (Action<Dictionary<string, object>> edit)
				{
					edits.Add (edit);
					return this;
				}

				public ISharedPreferencesEditor PutString (string key, string value) => Edit (m => { if (value == null) m.Remove (key); else m [key] = value; });
				public ISharedPreferencesEditor PutBoolean (string key, bool value) => Edit (m => m [key] = value);

				public bool Commit ()
				{
					lock (prefs.map) {
						edits.ForEach (edit => edit (prefs.map));
						edits.Clear ();
						new XElement ("map", prefs.map.Select (p => p.Value is string s ? new XElement ("string", new XAttribute ("name", p.Key), s)
							: new XElement (p.Value is bool ? "boolean" : "int", new XAttribute ("name", p.Key), new XAttribute ("value", p.Value)))).Save (prefs.path);
					}
					return true;
				}
			}
		}

		static Device current;
		readonly string data_dir;
		readonly List<Package> packages = new List<Package> ();
		readonly List<Activity> activities = new List<Activity> ();
		readonly List<Dialog> dialogs = new List<Dialog> ();
		readonly Dictionary<Component, Service> services = new Dictionary<Component, Service> ();
		readonly Dictionary<string, ContentProvider> providers = new Dictionary<string, ContentProvider> ();
		readonly List<Tuple<Context, BroadcastReceiver, IntentFilter>> receivers = new List<Tuple<Context, BroadcastReceiver, IntentFilter>> ();
		readonly List<Tuple<IServiceConnection, Component, Intent, Context>> connections = new List<Tuple<IServiceConnection, Component, Intent, Context>> ();
		readonly Dictionary<int, AppWidget> widgets = new Dictionary<int, AppWidget> ();
		readonly Dictionary<string, SharedPreferences> preferences = new Dictionary<string, SharedPreferences> ();
		internal readonly AlarmManager Alarms = new AlarmManager ();
		Package app;
		DreamService dream;
		View popup;
		int next_widget_id = 1, start_id;

		public Device (string dataDir = null)
		{
			data_dir = dataDir ?? System.IO.Path.Combine (System.IO.Path.GetTempPath (), "standin-device-" + Guid.NewGuid ().ToString ("N"));
			Directory.CreateDirectory (data_dir);
			Looper.MainLooper.Clear ();
			current = this;
		}

		public static Device Current => current;

		public event Action<string> Output;

		public IList<string> Toasts { get; } = new List<string> ();
		public IList<Intent> Intents { get; } = new List<Intent> ();
		public Activity TopActivity => activities.LastOrDefault ();

		public View TopWindow => popup ?? DialogWindow ?? Window;

		View DialogWindow => dialogs.Count > 0 ? DialogView ((AlertDialog) dialogs.Last ()) : null;

		View Window => dream != null ? dream.window.DecorView : TopActivity?.Window.DecorView;

		internal Package App => app;
		internal static long Now => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds ();
		IEnumerable<Component> Components => packages.SelectMany (p => p.Components);

		// Nothing keeps running once the caller stops driving the device; its files stay in its folder.
		public void Dispose ()
		{
		}

		// Output and errors

		void Emit (string line)
		{
			lock (Toasts)
				Output?.Invoke (line);
		}

		internal void Call (Action action)
		{
			try {
				action ();
			} catch (Exception e) {
				Error (e);
			}
		}

		void Error (Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			Emit ("error: " + e.GetType ().Name + ": " + e.Message + " " + e.StackTrace?.Split ('\n') [0].Trim ());
		}

		internal void Toast (string text)
		{
			lock (Toasts)
				Toasts.Add (text);
			Emit ("toast: " + text);
		}

		static string Describe (Intent i)
		{
			return string.Join (" ", new [] { i.Action, i.Data?.ToString (), i.Component?.FlattenToString (),
				i.Extras?.map.GetValueOrDefault (Intent.ExtraIntent) is Intent target ? Describe (target) : null }.Where (s => s != null));
		}

		internal static string ClassName (Type type)
		{
			return type.GetCustomAttribute<ComponentAttribute> (false)?.Name ?? (type.Namespace ?? "").ToLowerInvariant () + "." + type.Name;
		}

		internal static string IdName (int id)
		{
			try {
				return Resources.App.GetResourceEntryName (id) ?? id.ToString ();
			} catch (Exception) {
				return id.ToString ();
			}
		}

		// Packages and components

		public void Install (Assembly app)
		{
			var manifest = XElement.Load (app.GetManifestResourceStream ("Properties/AndroidManifest.xml"));
			Resources.App = new Resources (app);
			Orient (false);
			Add ((string) manifest.Attribute ("package"), app, true);
		}

		public void InstallPackage (string package, Assembly assembly)
		{
			Add (package, assembly, false);
		}

		void Add (string name, Assembly assembly, bool main)
		{
			var pkg = new Package { Name = name, Assembly = assembly };
			var app_type = typeof (Application);
			foreach (var type in assembly.GetTypes ()) {
				var attribute = type.GetCustomAttribute<ComponentAttribute> (false);
				if (attribute is ApplicationAttribute)
					app_type = type;
				else if (attribute != null)
					pkg.Components.Add (new Component { Pkg = pkg, Type = type, ClassName = ClassName (type), Attribute = attribute,
						Actions = type.GetCustomAttributes<IntentFilterAttribute> (false).SelectMany (f => f.Actions).ToArray (),
						MetaData = type.GetCustomAttributes<MetaDataAttribute> (false).ToDictionary (m => m.Name, m => m.Resource ?? m.Value) });
			}
			packages.Add (pkg);
			if (main)
				app = pkg;
			var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			pkg.App = (Application) (app_type.GetConstructor (flags, null, new [] { typeof (IntPtr), typeof (JniHandleOwnership) }, null) is ConstructorInfo ctor
				? ctor.Invoke (new object [] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer }) : Activator.CreateInstance (app_type, true));
			pkg.App.pkg = pkg;
			if (main)
				Context.Application = pkg.App;
			foreach (var c in pkg.Components)
				if (c.Attribute is ContentProviderAttribute p) {
					var provider = (ContentProvider) Create (c);
					foreach (var authority in p.Authorities)
						providers [authority] = provider;
					Call (() => provider.OnCreate ());
				}
			Call (pkg.App.OnCreate);
			Settle ();
		}

		static object Create (Component c)
		{
			var o = Activator.CreateInstance (c.Type, true);
			if (o is Context context)
				context.pkg = c.Pkg;
			return o;
		}

		internal Package FindPackage (string name) => packages.FirstOrDefault (p => p.Name == name);

		Component Find (ComponentName name)
		{
			string simple = name.ClassName.Substring (name.ClassName.LastIndexOf ('.') + 1);
			return Components.FirstOrDefault (c => c.ClassName == name.ClassName) ?? Components.FirstOrDefault (c => c.Type.FullName == name.ClassName)
				?? Components.FirstOrDefault (c => c.Pkg.Name == name.PackageName && c.Type.Name == simple);
		}

		/// <summary>
		/// Implicit intents match on action and package only. Categories, data and type are not
		/// checked as Android checks them, so an intent that Android would not deliver can reach a
		/// component here.
		/// </summary>
		List<Component> Resolve<T> (Intent intent)
		{
			if (intent.Component != null)
				return new [] { Find (intent.Component) }.Where (c => c != null && c.Is<T> ()).ToList ();
			return Components.Where (c => c.Is<T> () && intent.Action != null && c.Actions.Contains (intent.Action)
				&& (intent.Package == null || intent.Package == c.Pkg.Name)).ToList ();
		}

		internal IList<ResolveInfo> QueryServices (Intent intent)
		{
			return Resolve<Service> (intent).Select (c => new ResolveInfo ()).ToList ();
		}

		internal Intent LaunchIntent (string package)
		{
			var c = FindPackage (package)?.Components.FirstOrDefault (x => (x.Attribute as ActivityAttribute)?.MainLauncher == true);
			return c == null ? null : new Intent (Intent.ActionMain).SetComponent (c.Name);
		}

		internal ContentProvider Provider (string authority) => authority != null && providers.TryGetValue (authority, out var p) ? p : null;

		// Files

		internal string FilePath (string name) => System.IO.Path.Combine (data_dir, name);

		internal ISharedPreferences Preferences (string name)
		{
			lock (preferences) {
				if (!preferences.TryGetValue (name, out var prefs)) {
					Directory.CreateDirectory (FilePath ("shared_prefs"));
					preferences [name] = prefs = new SharedPreferences (FilePath ("shared_prefs/" + name + ".xml"));
				}
				return prefs;
			}
		}

		// Activities

		public Activity Start (string activity = null, bool landscape = false)
		{
			EndDream ();
			popup = null;
			foreach (var d in dialogs.ToList ())
				d.Dismiss ();
			foreach (var a in activities.ToList ())
				Remove (a);
			Orient (landscape);
			var c = app.Components.First (x => x.Attribute is ActivityAttribute attribute
				&& (activity == null ? attribute.MainLauncher : x.Type.Name == activity || x.ClassName == activity));
			var started = Launch (c, new Intent (Intent.ActionMain).SetComponent (c.Name));
			Settle ();
			return started;
		}

		void Orient (bool landscape)
		{
			Resources.App.Configuration.Orientation = landscape ? Android.Content.Res.Orientation.Landscape : Android.Content.Res.Orientation.Portrait;
		}

		/// <summary>
		/// When nothing resolves, the intent is recorded in Intents and reported as output, where
		/// Android throws ActivityNotFoundException.
		/// </summary>
		internal void StartActivity (Intent intent)
		{
			var c = Resolve<Activity> (intent).FirstOrDefault ();
			if (c == null) {
				lock (Toasts)
					Intents.Add (intent);
				Emit ("intent: " + Describe (intent));
				return;
			}
			Launch (c, intent);
		}

		// A screen started for a result that no installed app has (Google Play's purchase screen) is left
		// at once, as when the user backs out of it: the requester gets Canceled.
		internal void StartActivityForResult (Activity requester, Intent intent, int requestCode)
		{
			StartActivity (intent);
			if (Resolve<Activity> (intent).Count > 0)
				return;
			Pause (requester);
			Looper.MainLooper.Post (() => {
				Emit ("result: canceled " + Describe (intent));
				Call (() => requester.OnActivityResult (requestCode, Result.Canceled, null));
				if (activities.Contains (requester))
					Resume (requester);
			}, 0);
		}

		Activity Launch (Component c, Intent intent, bool newTask = false)
		{
			var top = TopActivity;
			// Only the top activity is ever reused. Unlike Android, an instance of a singleTask or
			// singleInstance activity that sits lower in the stack is not brought forward, so a
			// second instance is created.
			if (!newTask && top != null && top.GetType () == c.Type && !top.finishing
				&& (((ActivityAttribute) c.Attribute).LaunchMode != LaunchMode.Multiple || intent.Flags.HasFlag (ActivityFlags.SingleTop))) {
				Pause (top);
				Call (() => top.OnNewIntent (intent));
				Resume (top);
				return top;
			}
			var a = (Activity) Create (c);
			a.Intent = intent;
			if (top != null)
				Pause (top);
			activities.Add (a);
			Call (() => a.OnCreate (null));
			a.created = true;
			a.FragmentManager.RunPending ();
			if (!a.finishing) {
				Call (a.OnStart);
				Resume (a);
			}
			if (top != null)
				Call (top.OnStop);
			return a;
		}

		void Pause (Activity a)
		{
			if (!a.resumed)
				return;
			a.resumed = false;
			a.FragmentManager.Pause ();
			Call (a.OnPause);
		}

		void Resume (Activity a)
		{
			if (a.resumed)
				return;
			a.resumed = true;
			Call (a.OnResume);
			a.FragmentManager.Resume ();
		}

		internal void Finish (Activity a)
		{
			Looper.MainLooper.Post (() => Remove (a), 0);
		}

		void Remove (Activity a)
		{
			if (!activities.Contains (a))
				return;
			bool top = a == TopActivity;
			Pause (a);
			a.FragmentManager.Destroy ();
			Call (a.OnStop);
			Call (a.OnDestroy);
			activities.Remove (a);
			a.Window.DecorView.DetachFromWindow ();
			var w = widgets.Values.FirstOrDefault (x => x.Configure == a);
			if (w != null) {
				w.Configure = null;
				if (a.result_code != Result.Ok)
					DeleteWidget (w);
			}
			var next = TopActivity;
			// The activity below gets OnStart and OnResume but no restart callback, where Android
			// calls onRestart first.
			if (top && next != null && !next.resumed && !next.finishing) {
				Call (next.OnStart);
				Resume (next);
			}
		}

		public void Back ()
		{
			if (popup != null)
				DismissPopup (popup);
			else if (dialogs.Count > 0)
				dialogs.Last ().Dismiss ();
			else if (dream != null)
				EndDream ();
			else if (TopActivity != null)
				Call (TopActivity.OnBackPressed);
			Settle ();
		}

		public void Pause ()
		{
			var a = TopActivity;
			if (a != null && a.resumed) {
				Pause (a);
				Call (a.OnStop);
			}
			Settle ();
		}

		public void Resume ()
		{
			var a = TopActivity;
			if (a != null && !a.resumed) {
				Call (a.OnStart);
				Resume (a);
			}
			Settle ();
		}

		// Services and broadcasts

		Service ServiceFor (Component c)
		{
			// A service, once created, stays for the life of the device, because nothing here
			// calls its OnDestroy, whereas Android destroys a service once it is stopped and
			// unbound.
			if (!services.TryGetValue (c, out var s)) {
				services [c] = s = (Service) Create (c);
				Call (s.OnCreate);
			}
			return s;
		}

		internal ComponentName StartService (Intent intent)
		{
			var c = Resolve<Service> (intent).FirstOrDefault ();
			if (c == null)
				return null;
			var s = ServiceFor (c);
			Call (() => s.OnStartCommand (intent, 0, ++start_id));
			return c.Name;
		}

		internal bool BindService (Context context, Intent intent, IServiceConnection conn)
		{
			var c = Resolve<Service> (intent).FirstOrDefault ();
			if (c == null)
				return false;
			var s = ServiceFor (c);
			IBinder binder = null;
			// OnBind runs on every bind, unlike Android, which calls it once per intent and hands
			// the kept binder to later clients.
			Call (() => binder = s.OnBind (intent));
			connections.Add (Tuple.Create (conn, c, intent, context));
			Looper.MainLooper.Post (() => Call (() => conn.OnServiceConnected (c.Name, binder)), 0);
			return true;
		}

		internal void UnbindService (Context context, IServiceConnection conn)
		{
			var e = connections.FirstOrDefault (x => x.Item1 == conn && x.Item4 == context);
			if (e == null)
				throw new Java.Lang.IllegalArgumentException ("Service not registered: " + conn);
			connections.Remove (e);
			Call (() => conn.OnServiceDisconnected (e.Item2.Name));
			// OnUnbind runs on every unbind, where Android calls it only after every client of
			// that intent has gone.
			Call (() => services [e.Item2].OnUnbind (e.Item3));
		}

		internal void SendBroadcast (Intent intent)
		{
			foreach (var c in Resolve<BroadcastReceiver> (intent)) {
				var receiver = (BroadcastReceiver) Create (c);
				Call (() => receiver.OnReceive (c.Pkg.App, intent));
			}
			if (intent.Component == null)
				foreach (var r in receivers.Where (x => x.Item3.HasAction (intent.Action)).ToList ())
					Call (() => r.Item2.OnReceive (r.Item1, intent));
		}

		internal void RegisterReceiver (Context context, BroadcastReceiver receiver, IntentFilter filter)
		{
			receivers.Add (Tuple.Create (context, receiver, filter));
		}

		internal void UnregisterReceiver (BroadcastReceiver receiver)
		{
			receivers.RemoveAll (x => x.Item2 == receiver);
		}

		public void Screen (bool on)
		{
			// Manifest receivers with these actions also get them here, while Android delivers
			// screen on and off only to receivers registered in code.
			SendBroadcast (new Intent (on ? Intent.ActionScreenOn : Intent.ActionScreenOff));
			Settle ();
		}

		// Running

		void Settle ()
		{
			for (int pass = 0; pass < 2; pass++) {
				for (int n = 0; n < 100; n++) {
					try {
						Looper.MainLooper.RunPending ();
						break;
					} catch (Exception e) {
						Error (e);
					}
				}
				Call (Layout);
			}
		}

		public void Wait (int millis)
		{
			RunUntil (() => false, millis);
		}

		// Runs the device as Wait does until done is true, for millis at most; answers done.
		bool RunUntil (Func<bool> done, int millis)
		{
			long end = Now + millis;
			for (long left = millis; left > 0 && !done (); left = end - Now) {
				FireAlarms ();
				Settle ();
				left = end - Now;
				if (left > 0)
					Call (() => Looper.MainLooper.RunFor ((int) Math.Min (left, 50)));
			}
			FireAlarms ();
			Settle ();
			return done ();
		}

		void FireAlarms ()
		{
			long now = Now;
			List<PendingIntent> due;
			// Alarms fire only while Wait or a call that waits runs the device, not in the
			// background as they do on Android.
			lock (Alarms.alarms) {
				due = Alarms.alarms.Where (a => a.Key <= now).Select (a => a.Value).ToList ();
				Alarms.alarms.RemoveAll (a => a.Key <= now);
			}
			foreach (var operation in due)
				Call (operation.Send);
		}

		// Windows

		void Layout ()
		{
			var m = Resources.App.DisplayMetrics;
			Window?.AttachToWindow (m.WidthPixels, m.HeightPixels);
			DialogWindow?.AttachToWindow (m.WidthPixels, m.HeightPixels);
			popup?.AttachToWindow (m.WidthPixels, m.HeightPixels);
		}

		internal void ShowPopup (View view)
		{
			popup = view;
		}

		internal void DismissPopup (View view)
		{
			if (popup != view)
				return;
			popup = null;
			view.DetachFromWindow ();
		}

		internal void ShowDialog (Dialog d)
		{
			dialogs.Add (d);
			Emit ("dialog: " + d);
		}

		internal void DismissDialog (Dialog d)
		{
			dialogs.Remove (d);
			d.view?.DetachFromWindow ();
		}

		View DialogView (AlertDialog d)
		{
			if (d.view == null) {
				var layout = new LinearLayout (d.context) { Orientation = Android.Widget.Orientation.Vertical };
				layout.SetBackgroundColor (Color.DarkGray);
				foreach (var text in new [] { d.title, d.message }.Where (t => t != null))
					layout.AddView (new TextView (d.context) { Text = text });
				for (int i = 1; i >= 0; i--)
					if (d.buttons [i] != null) {
						bool positive = i == 0;
						var button = new Button (d.context) { Text = d.buttons [i] };
						button.Click += (sender, e) => d.Click (positive);
						layout.AddView (button);
					}
				d.view = layout;
			}
			return d.view;
		}

		public void Dialog (bool positive)
		{
			((AlertDialog) dialogs.Last ()).Click (positive);
			Settle ();
		}

		static IEnumerable<View> All (View v)
		{
			if (v == null)
				yield break;
			yield return v;
			if (v is ViewGroup g)
				for (int i = 0; i < g.ChildCount; i++)
					foreach (var child in All (g.GetChildAt (i)))
						yield return child;
		}

		static bool Shown (View view)
		{
			float x = 0;
			for (var v = view; v != null; v = v.Parent as View) {
				if (v.Visibility != ViewStates.Visible)
					return false;
				x += v.Left + v.TranslationX;
			}
			return x < Resources.App.DisplayMetrics.WidthPixels && x + view.Width > 0;
		}

		public View Find (string idName)
		{
			Settle ();
			var found = All (TopWindow).Where (v => v.Id > 0 && IdName (v.Id) == idName).ToList ();
			return found.FirstOrDefault (Shown) ?? found.FirstOrDefault () ?? throw new ArgumentException ("no view with id " + idName);
		}

		// As a user does: wait for what slides in or out to come to rest (a few seconds at most), then act
		// only on what is on screen and shown.
		void Still ()
		{
			RunUntil (() => !All (TopWindow).Any (v => v.Sliding), 3000);
		}

		View OnScreen (string idName)
		{
			Still ();
			return All (TopWindow).FirstOrDefault (v => v.Id > 0 && IdName (v.Id) == idName && Shown (v))
				?? throw new ArgumentException ("no view with id " + idName + " on screen");
		}

		public void Tap (string idName, int child = -1)
		{
			var v = OnScreen (idName);
			if (child >= 0)
				v = (v as ViewGroup)?.GetChildAt (child) ?? throw new ArgumentException (idName + " has no child " + child);
			Call (() => v.PerformClick ());
			Settle ();
		}

		public void Touch (float x, float y)
		{
			Still ();
			var m = Resources.App.DisplayMetrics;
			var v = TopWindow;
			if (v == null || x < 0 || y < 0 || x >= m.WidthPixels || y >= m.HeightPixels)
				throw new ArgumentException ("nothing on screen at " + x + " " + y);
			long t = SystemClock.UptimeMillis ();
			Call (() => v.DispatchTouchEvent (MotionEvent.Obtain (t, t, MotionEventActions.Down, x, y, 0)));
			Call (() => v.DispatchTouchEvent (MotionEvent.Obtain (t, t + 50, MotionEventActions.Up, x, y, 0)));
			Settle ();
		}

		public void Item (string idName, int position)
		{
			var v = popup is DropDown open && IdName (open.Spinner.Id) == idName ? open.List : OnScreen (idName);
			if (v is Spinner spinner)
				Call (() => spinner.SetSelection (position));
			else {
				var list = (AbsListView) v;
				if (position < 0 || position >= list.ChildCount)
					throw new ArgumentException (idName + " has no item " + position);
				Call (() => list.PerformItemClick (list.GetChildAt (position), position, list.Adapter.GetItemId (position)));
			}
			Settle ();
		}

		public void Page (int n)
		{
			Still ();
			var pager = All (TopWindow).OfType<ViewPager> ().FirstOrDefault (Shown) ?? throw new ArgumentException ("no options pager on screen");
			Call (() => pager.CurrentItem = n);
			Settle ();
		}

		public void Seek (string idName, int progress)
		{
			var bar = (SeekBar) OnScreen (idName);
			Call (() => bar.SetProgressFromUser (progress));
			Settle ();
		}

		public string Dump ()
		{
			Settle ();
			var s = new StringBuilder ();
			if (TopWindow != null)
				Dump (s, TopWindow, 0);
			return s.ToString ();
		}

		static void Dump (StringBuilder s, View v, int depth)
		{
			s.Append (' ', depth * 2).Append (v.Id > 0 ? IdName (v.Id) : "-").Append (' ').Append (v.GetType ().Name);
			if (v is TextView text && !string.IsNullOrEmpty (text.Text))
				s.Append (" \"").Append (text.Text.Replace ("\n", "\\n")).Append ('"');
			if (v is CheckBox check)
				s.Append (check.Checked ? " checked" : " unchecked");
			if (v is ProgressBar progress)
				s.Append (" progress=").Append (progress.Progress);
			if (v is Spinner spinner)
				s.Append (" item=").Append (spinner.SelectedItemPosition);
			if (v is ViewPager pager)
				s.Append (" page=").Append (pager.CurrentItem);
			if (v.Visibility != ViewStates.Visible)
				s.Append (' ').Append (v.Visibility.ToString ().ToLowerInvariant ());
			if (!v.Enabled)
				s.Append (" disabled");
			if (v.Selected)
				s.Append (" selected");
			if (v.Alpha < 1)
				s.Append (" alpha=").Append (v.Alpha.ToString ("0.##", CultureInfo.InvariantCulture));
			s.Append (' ').Append (v.Left).Append (',').Append (v.Top).Append (' ').Append (v.Width).Append ('x').Append (v.Height).Append ('\n');
			if (v is ViewGroup g && v.Visibility != ViewStates.Gone)
				for (int i = 0; i < g.ChildCount; i++)
					Dump (s, g.GetChildAt (i), depth + 1);
		}

		public void Shot (string pngFile)
		{
			Settle ();
			var m = Resources.App.DisplayMetrics;
			using (var bitmap = Bitmap.CreateBitmap (m.WidthPixels, m.HeightPixels, Bitmap.Config.Argb8888)) {
				var canvas = new Canvas (bitmap);
				canvas.DrawColor (Color.Black);
				Window?.Draw (canvas);
				DialogWindow?.Draw (canvas);
				popup?.Draw (canvas);
				using (var stream = File.Create (pngFile))
					bitmap.Compress (Bitmap.CompressFormat.Png, 100, stream);
			}
		}

		// Wallpaper and daydream

		string WallpaperPath => FilePath ("standin-wallpaper.png");

		public void SetWallpaper (string pngFile)
		{
			File.Copy (pngFile, WallpaperPath, true);
			Settle ();
		}

		internal Drawable Wallpaper (Context context)
		{
			var m = Resources.App.DisplayMetrics;
			var bitmap = File.Exists (WallpaperPath) ? BitmapFactory.DecodeFile (WallpaperPath) : Bitmap.CreateBitmap (m.WidthPixels, m.HeightPixels, Bitmap.Config.Argb8888);
			return new BitmapDrawable (context.Resources, bitmap);
		}

		public void Dream ()
		{
			EndDream ();
			var c = app.Components.First (x => x.Actions.Contains ("android.service.dreams.DreamService"));
			dream = (DreamService) Create (c);
			Call (dream.OnCreate);
			Call (dream.OnAttachedToWindow);
			Call (dream.OnDreamingStarted);
			Settle ();
		}

		void EndDream ()
		{
			var d = dream;
			if (d == null)
				return;
			dream = null;
			d.window.DecorView.DetachFromWindow ();
			Call (d.OnDreamingStopped);
			Call (d.OnDetachedFromWindow);
			Call (d.OnDestroy);
		}

		// App widgets

		internal AppWidget Widget (int id)
		{
			lock (widgets)
				return widgets.TryGetValue (id, out var w) ? w : null;
		}

		internal int [] WidgetIds (ComponentName provider)
		{
			var c = Find (provider);
			lock (widgets)
				return widgets.Values.Where (w => w.Provider == c).Select (w => w.Id).ToArray ();
		}

		public int AddWidget (bool home, int width = 294, int height = 110)
		{
			var c = app.Components.First (x => x.MetaData.ContainsKey ("android.appwidget.provider"));
			var info = XElement.Load (app.Assembly.GetManifestResourceStream ("Resources/xml/" + c.MetaData ["android.appwidget.provider"].Substring (5) + ".xml"));
			var w = new AppWidget { Id = next_widget_id++, Provider = c };
			w.Options.PutInt (AppWidgetManager.OptionAppwidgetHostCategory, (int) (home ? AppWidgetCategory.HomeScreen : AppWidgetCategory.Keyguard));
			w.Options.PutInt (AppWidgetManager.OptionAppwidgetMinWidth, width);
			w.Options.PutInt (AppWidgetManager.OptionAppwidgetMaxWidth, width);
			w.Options.PutInt (AppWidgetManager.OptionAppwidgetMinHeight, height);
			w.Options.PutInt (AppWidgetManager.OptionAppwidgetMaxHeight, height);
			bool first = WidgetIds (c.Name).Length == 0;
			lock (widgets)
				widgets [w.Id] = w;
			if (first)
				WidgetBroadcast (w, AppWidgetManager.ActionAppwidgetEnabled);
			WidgetBroadcast (w, AppWidgetManager.ActionAppwidgetUpdate);
			var configure = (string) info.Attribute (XName.Get ("configure", "http://schemas.android.com/apk/res/android"));
			if (configure != null) {
				var activity = Find (new ComponentName (app.Name, configure.StartsWith (".") ? app.Name + configure : configure));
				w.Configure = Launch (activity, new Intent (AppWidgetManager.ActionAppwidgetConfigure).SetComponent (activity.Name)
					.PutExtra (AppWidgetManager.ExtraAppwidgetId, w.Id), true);
			}
			Settle ();
			return w.Id;
		}

		void WidgetBroadcast (AppWidget w, string action)
		{
			SendBroadcast (new Intent (action).SetComponent (w.Provider.Name).PutExtra (AppWidgetManager.ExtraAppwidgetId, w.Id)
				.PutExtra (AppWidgetManager.ExtraAppwidgetIds, new [] { w.Id }));
		}

		void DeleteWidget (AppWidget w)
		{
			lock (widgets)
				widgets.Remove (w.Id);
			foreach (var factory in w.Factories.Values)
				Call (factory.OnDestroy);
			WidgetBroadcast (w, AppWidgetManager.ActionAppwidgetDeleted);
			if (WidgetIds (w.Provider.Name).Length == 0)
				WidgetBroadcast (w, AppWidgetManager.ActionAppwidgetDisabled);
		}

		// The home screen shows a widget once its provider has given it views: reads of a widget wait for
		// them, a few seconds at most.
		AppWidget Faced (int id)
		{
			if (Widget (id) == null)
				throw new ArgumentException ("no widget " + id);
			if (!RunUntil (() => Widget (id)?.Views != null, 5000))
				throw new InvalidOperationException ("widget " + id + " has no face yet");
			return Widget (id);
		}

		public RemoteViews WidgetViews (int id)
		{
			return Widget (id) == null ? null : Faced (id).Views;
		}

		public void WidgetImage (int id, string pngFile)
		{
			var uri = (Android.Net.Uri) Faced (id).Views.Find ("uri").Value;
			File.Copy (new ContentResolver ().OpenFileDescriptor (uri, "r").path, pngFile, true);
		}

		public void WidgetClick (int id)
		{
			Call (((PendingIntent) Faced (id).Views.Find ("click").Value).Send);
			Settle ();
		}

		// The remote adapter of the widget's views, bound as the home screen binds it.
		RemoteViewsService.IRemoteViewsFactory Factory (AppWidget w, out int viewId)
		{
			var adapter = w.Views?.Find ("adapter");
			viewId = adapter?.ViewId ?? 0;
			if (adapter == null)
				return null;
			if (!w.Factories.TryGetValue (viewId, out var factory)) {
				var intent = (Intent) adapter.Value;
				var service = (RemoteViewsService) ServiceFor (Resolve<RemoteViewsService> (intent).First ());
				w.Factories [viewId] = factory = service.OnGetViewFactory (intent);
				Call (factory.OnCreate);
				Call (factory.OnDataSetChanged);
			}
			Settle ();
			return factory;
		}

		public IList<string> WidgetList (int id)
		{
			var factory = Factory (Faced (id), out _);
			var rows = new List<string> ();
			int count = 0;
			Call (() => count = factory?.Count ?? 0);
			for (int n = 0; n < count; n++)
				Call (() => rows.Add (string.Join (" / ", factory.GetViewAt (n).actions.Where (a => a.What == "text").Select (a => a.Value))));
			return rows;
		}

		public void WidgetRow (int id, int n)
		{
			var w = Faced (id);
			var factory = Factory (w, out int viewId);
			if (factory == null || n < 0 || n >= factory.Count)
				throw new ArgumentException ("widget " + id + " has no row " + n);
			var fill = (Intent) factory.GetViewAt (n).Find ("fillin").Value;
			var template = (PendingIntent) w.Views.actions.First (a => a.What == "template" && a.ViewId == viewId).Value;
			Call (() => template.Send (fill));
			Settle ();
		}
	}
}
