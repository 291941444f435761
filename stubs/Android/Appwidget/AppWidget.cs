// Stand-in for the Android platform (Mono.Android): app widgets, remote views and their remote adapters.
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using StandIn;

namespace Android.Appwidget
{
	public class AppWidgetManager : Java.Lang.Object
	{
		public const string ActionAppwidgetConfigure = "android.appwidget.action.APPWIDGET_CONFIGURE";
		public const string ActionAppwidgetUpdate = "android.appwidget.action.APPWIDGET_UPDATE";
		public const string ActionAppwidgetDeleted = "android.appwidget.action.APPWIDGET_DELETED";
		public const string ActionAppwidgetEnabled = "android.appwidget.action.APPWIDGET_ENABLED";
		public const string ActionAppwidgetDisabled = "android.appwidget.action.APPWIDGET_DISABLED";
		public const string ExtraAppwidgetId = "appWidgetId";
		public const string ExtraAppwidgetIds = "appWidgetIds";
		public const string OptionAppwidgetMinWidth = "appWidgetMinWidth";
		public const string OptionAppwidgetMinHeight = "appWidgetMinHeight";
		public const string OptionAppwidgetMaxWidth = "appWidgetMaxWidth";
		public const string OptionAppwidgetMaxHeight = "appWidgetMaxHeight";
		public const string OptionAppwidgetHostCategory = "appWidgetCategory";

		public static AppWidgetManager GetInstance (Context context)
		{
			return new AppWidgetManager ();
		}

		public int [] GetAppWidgetIds (ComponentName provider)
		{
			return Device.Current.WidgetIds (provider);
		}

		public Bundle GetAppWidgetOptions (int appWidgetId)
		{
			return Device.Current.Widget (appWidgetId)?.Options ?? new Bundle ();
		}

		public void UpdateAppWidget (int appWidgetId, RemoteViews views)
		{
			var w = Device.Current.Widget (appWidgetId);
			if (w != null)
				w.Views = views;
		}

		public void NotifyAppWidgetViewDataChanged (int appWidgetId, int viewId)
		{
			var w = Device.Current.Widget (appWidgetId);
			if (w != null && w.Factories.TryGetValue (viewId, out var factory))
				Device.Current.Call (factory.OnDataSetChanged);
		}

		public void NotifyAppWidgetViewDataChanged (int [] appWidgetIds, int viewId)
		{
			foreach (int id in appWidgetIds)
				NotifyAppWidgetViewDataChanged (id, viewId);
		}
	}

	public enum AppWidgetCategory
	{
		HomeScreen = 1,
		Keyguard = 2,
	}

	public class AppWidgetProvider : BroadcastReceiver
	{
		/// <summary>
		/// Only the update action is dispatched here. Android's AppWidgetProvider also routes the
		/// deleted, enabled, disabled and options-changed broadcasts to their callbacks.
		/// </summary>
		public override void OnReceive (Context context, Intent intent)
		{
			var ids = intent.GetIntArrayExtra (AppWidgetManager.ExtraAppwidgetIds);
			switch (intent.Action) {
			case AppWidgetManager.ActionAppwidgetUpdate:
				if (ids != null)
					OnUpdate (context, AppWidgetManager.GetInstance (context), ids);
				break;
			}
		}

		public virtual void OnUpdate (Context context, AppWidgetManager appWidgetManager, int [] appWidgetIds)
		{
		}

		public virtual void OnAppWidgetOptionsChanged (Context context, AppWidgetManager appWidgetManager, int appWidgetId, Bundle newOptions)
		{
		}
	}
}

namespace Android.Widget
{
	// Records what is set on it, as the widget host would apply it.
	public class RemoteViews : Java.Lang.Object
	{
		internal class Action
		{
			public string What;
			public int ViewId;
			public object Value;
		}

		internal readonly List<Action> actions = new List<Action> ();

		/// <summary>
		/// The package name is ignored here, unlike Android, which keeps it to find the layout's
		/// package.
		/// </summary>
		public RemoteViews (string packageName, int layoutId)
		{
			LayoutId = layoutId;
		}

		public int LayoutId { get; }

		void Add (string what, int viewId, object value) => actions.Add (new Action { What = what, ViewId = viewId, Value = value });

		internal Action Find (string what) => actions.FirstOrDefault (a => a.What == what);

		public void SetImageViewUri (int viewId, Android.Net.Uri uri) => Add ("uri", viewId, uri);
		public void SetImageViewBitmap (int viewId, Bitmap bitmap) => Add ("bitmap", viewId, bitmap);
		public void SetTextViewText (int viewId, string text) => Add ("text", viewId, text);
		public void SetViewVisibility (int viewId, ViewStates visibility) => Add ("visibility", viewId, visibility);
		public void SetOnClickPendingIntent (int viewId, PendingIntent pendingIntent) => Add ("click", viewId, pendingIntent);
		public void SetRemoteAdapter (int viewId, Intent intent) => Add ("adapter", viewId, intent);
		public void SetPendingIntentTemplate (int viewId, PendingIntent pendingIntentTemplate) => Add ("template", viewId, pendingIntentTemplate);
		public void SetOnClickFillInIntent (int viewId, Intent fillInIntent) => Add ("fillin", viewId, fillInIntent);

		public override string ToString ()
		{
			return Device.IdName (LayoutId) + ": " + string.Join (", ", actions.Select (a => Device.IdName (a.ViewId) + "." + a.What + "=" + a.Value));
		}
	}

	public abstract class RemoteViewsService : Android.App.Service
	{
		public override IBinder OnBind (Intent intent)
		{
			// Returns null here, whereas Android's RemoteViewsService returns a binder that serves
			// the factory from OnGetViewFactory to the widget host.
			return null;
		}

		public abstract IRemoteViewsFactory OnGetViewFactory (Intent intent);

		public interface IRemoteViewsFactory
		{
			int Count { get; }
			RemoteViews GetViewAt (int position);
			void OnCreate ();
			void OnDataSetChanged ();
			void OnDestroy ();
		}
	}
}
