// Stand-in for the Android platform (Mono.Android): activities, their windows and fragments.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;
using StandIn;

namespace Android.App
{
	public class Activity : Context
	{
		Window window;
		FragmentManager fragments;
		ActionBar action_bar;
		internal bool created, resumed, finishing;
		internal Result result_code = Result.Canceled;

		public virtual Intent Intent { get; set; }
		public bool IsFinishing => finishing;
		public Window Window => window = window ?? new Window (this);
		public FragmentManager FragmentManager => fragments = fragments ?? new FragmentManager (this);
		public ActionBar ActionBar => action_bar = action_bar ?? new ActionBar ();
		public LayoutInflater LayoutInflater => LayoutInflater.From (this);

		public virtual void SetContentView (int layoutResID)
		{
			LayoutInflater.Inflate (layoutResID, (ViewGroup) Window.DecorView, true);
		}

		public View FindViewById (int id)
		{
			return Window.DecorView.FindViewById (id);
		}

		public void StartActivityForResult (Intent intent, int requestCode)
		{
			Device.Current.StartActivityForResult (this, intent, requestCode);
		}

		public void SetResult (Result resultCode, Intent data)
		{
			// The data intent is dropped and only the code is kept, unlike Android, which hands
			// the data to the caller's OnActivityResult.
			result_code = resultCode;
		}

		public virtual void Finish ()
		{
			finishing = true;
			Device.Current.Finish (this);
		}

		public virtual void OnBackPressed ()
		{
			Finish ();
		}

		protected internal virtual void OnCreate (Bundle savedInstanceState)
		{
		}

		protected internal virtual void OnStart ()
		{
		}

		protected internal virtual void OnResume ()
		{
		}

		protected internal virtual void OnPause ()
		{
		}

		protected internal virtual void OnStop ()
		{
		}

		protected internal virtual void OnDestroy ()
		{
		}

		protected internal virtual void OnNewIntent (Intent intent)
		{
		}

		protected internal virtual void OnActivityResult (int requestCode, Result resultCode, Intent data)
		{
		}
	}

	public enum Result
	{
		Canceled = 0,
		Ok = -1,
	}

	public class ActionBar : Java.Lang.Object
	{
		/// <summary>
		/// This body is empty, so nothing is hidden, unlike Android, which removes the bar from the
		/// screen.
		/// </summary>
		public void Hide ()
		{
		}
	}

	public class Fragment : Java.Lang.Object
	{
		internal Activity activity;
		internal View view;
		internal bool resumed;

		public Activity Activity => activity;
		public Bundle Arguments { get; set; }
		public View View => view;
		public bool IsAdded => activity != null;
		public Resources Resources => activity != null ? activity.Resources : Resources.App;

		public void StartActivity (Intent intent)
		{
			activity.StartActivity (intent);
		}

		public virtual View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return null;
		}

		public virtual void OnResume ()
		{
		}

		public virtual void OnPause ()
		{
		}

		public virtual void OnDestroyView ()
		{
		}

	}

	// Runs transactions once the activity is created, as Android does when the activity starts.
	public class FragmentManager : Java.Lang.Object
	{
		readonly Activity activity;
		readonly List<KeyValuePair<int, Fragment>> added = new List<KeyValuePair<int, Fragment>> ();
		readonly List<Action> pending = new List<Action> ();

		internal FragmentManager (Activity activity)
		{
			this.activity = activity;
		}

		public FragmentTransaction BeginTransaction ()
		{
			return new FragmentTransaction (this);
		}

		internal void Run (Action op)
		{
			pending.Add (op);
			if (activity.created)
				RunPending ();
		}

		internal void RunPending ()
		{
			var ops = pending.ToList ();
			pending.Clear ();
			foreach (var op in ops)
				Device.Current.Call (op);
		}

		internal void Replace (int containerViewId, Fragment fragment)
		{
			foreach (var old in added.Where (p => p.Key == containerViewId).ToList ())
				Remove (old);
			var container = (ViewGroup) activity.FindViewById (containerViewId);
			fragment.activity = activity;
			fragment.view = fragment.OnCreateView (activity.LayoutInflater, container, null);
			if (fragment.view != null)
				container.AddView (fragment.view);
			added.Add (new KeyValuePair<int, Fragment> (containerViewId, fragment));
			if (activity.resumed) {
				fragment.resumed = true;
				fragment.OnResume ();
			}
		}

		void Remove (KeyValuePair<int, Fragment> entry)
		{
			var f = entry.Value;
			added.Remove (entry);
			if (f.resumed) {
				f.resumed = false;
				Device.Current.Call (f.OnPause);
			}
			Device.Current.Call (f.OnDestroyView);
			if (f.view != null)
				((ViewGroup) f.view.Parent)?.RemoveView (f.view);
			f.view = null;
			f.activity = null;
		}

		internal void Resume ()
		{
			foreach (var f in added.Select (p => p.Value).Where (f => !f.resumed).ToList ()) {
				f.resumed = true;
				Device.Current.Call (f.OnResume);
			}
		}

		internal void Pause ()
		{
			foreach (var f in added.Select (p => p.Value).Where (f => f.resumed).ToList ()) {
				f.resumed = false;
				Device.Current.Call (f.OnPause);
			}
		}

		internal void Destroy ()
		{
			foreach (var entry in added.ToList ())
				Remove (entry);
		}
	}

	public class FragmentTransaction : Java.Lang.Object
	{
		readonly FragmentManager manager;
		readonly List<Action> ops = new List<Action> ();

		internal FragmentTransaction (FragmentManager manager)
		{
			this.manager = manager;
		}

		public FragmentTransaction Replace (int containerViewId, Fragment fragment)
		{
			ops.Add (() => manager.Replace (containerViewId, fragment));
			return this;
		}

		public int Commit ()
		{
			// Once the activity has been created, the operations run at once inside Commit, unlike
			// Android, where a commit is only scheduled on the main thread and runs later.
			manager.Run (() => ops.ForEach (op => op ()));
			return 0;
		}
	}
}

namespace Android.Views
{
	public class Window : Java.Lang.Object
	{
		internal Window (Context context)
		{
			DecorView = new FrameLayout (context);
		}

		public View DecorView { get; }
	}
}
