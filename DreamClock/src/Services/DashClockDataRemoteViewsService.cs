/*
 * Fills a home screen widget's list with one row per extension that a remote data provider reports
 * as visible. The factory binds to the provider in OnCreate and refreshes its list in
 * OnDataSetChanged. GetViewAt builds each row with size-dependent text, a click fill-in intent and
 * a tinted icon, and OnDestroy unbinds and drops the connection.
 */
using System;
using Android.App;
using Android.Widget;
using Android.Content;
using Android.Appwidget;
using Android.Util;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using DreamClock.Util;
using Com.Google.Android.Apps.Dashclock.Api;
using Java.Lang;

namespace DreamClock.Services
{
	[Service(Permission = "android.permission.BIND_REMOTEVIEWS")]
	public class DashClockDataRemoteViewsService : RemoteViewsService {		
		const string TAG = "DashClockDataRemoteViewsService";
		
		class ListRemoteViewsFactory : Java.Lang.Object, IRemoteViewsFactory
		{
			DashClockServiceConnection dashclock_service_conn;
			int app_widget_id;
			Context context;
						
			void OnDashClockServiceConnected ()
			{
				// Unsubscribes first so this handler runs once per subscription. The notify makes
				// the widget call OnDataSetChanged again, this time with a live connection.
				dashclock_service_conn.Connected -= OnDashClockServiceConnected;

				var manager = AppWidgetManager.GetInstance (context);
				manager.NotifyAppWidgetViewDataChanged (app_widget_id, Resource.Id.dashclock_data);
			}
			
			public ListRemoteViewsFactory (Context context, Intent intent)
			{
				this.context = context;
				this.app_widget_id = intent.GetIntExtra ("appWidgetId", 0);
			}

			public int Count {
				get {
					return (dashclock_service_conn != null && dashclock_service_conn.VisibleExtensions != null) ? dashclock_service_conn.VisibleExtensions.Count : 0;
				}
			}
			
			public long GetItemId (int position)
			{
				return position;
			}

			public bool HasStableIds {
				get {
					return true;
				}
			}

			public RemoteViews LoadingView {
				get {
					return null;
				}
			}

			public RemoteViews GetViewAt (int position)
			{
				// The layout picked for the widget's current size decides the text: the tall
				// layout gets the expanded title and body, and any other layout gets only the
				// status.
				var itemLayout = DreamClockUtil.GetDashClockItemLayoutForCurrentWidgetSize (context, app_widget_id);
				var item = new RemoteViews (DreamApplication.Instance.PackageName, itemLayout);
				if (dashclock_service_conn != null 
				    && dashclock_service_conn.VisibleExtensions != null) {
					var visible_extension = dashclock_service_conn.VisibleExtensions [position];
					if (itemLayout == Resource.Layout.widget_dashclock_item_tall) {
						item.SetTextViewText (Resource.Id.status, visible_extension.Data ().ExpandedTitle ());
						item.SetTextViewText (Resource.Id.body_tall, visible_extension.Data ().ExpandedBody ());
					}
					else {
						item.SetTextViewText (Resource.Id.status, visible_extension.Data().Status());	
					}
						
					var intent = new Intent ();  
					var clickIntent = visible_extension.Data ().ClickIntent ();
					
					// A null click intent yields an empty URI. The fill-in intent's data is still
					// set, but the intent is not attached to the row.
					var uri = clickIntent != null ? clickIntent.ToUri(IntentUriType.Scheme) : "";
					// For intents that point at the mail package, that package's launch intent
					// replaces the delivered one when the package manager returns one; a null
					// result keeps the delivered intent.
					if (uri.Contains ("com.google.android.gm")) {
						try {
							clickIntent = context.PackageManager.GetLaunchIntentForPackage ("com.google.android.gm") ?? clickIntent;
							uri = clickIntent.ToUri(IntentUriType.Scheme);
						}
						catch (Android.Content.PM.PackageManager.NameNotFoundException e) {
							Log.Warn (TAG, e, "No package com.google.android.gm found! Using intent as delivered.");							
						}
					}
					intent.SetData (Android.Net.Uri.Parse(uri));
					
					if (clickIntent != null) {
						item.SetOnClickFillInIntent (Resource.Id.container, intent);
					}
					
					var icon = GetIconForExtension (visible_extension);
					
					// The extension icon is recoloured to a single tint; a null result leaves the
					// row's icon unset.
					icon = DreamClockUtil.FlattenBitmapToColor (icon, Color.AntiqueWhite);
				
					if (icon != null) {
						item.SetImageViewBitmap (Resource.Id.icon, icon);
						icon.Dispose ();
					}
				}

				return item;
			}

			public int ViewTypeCount {
				get {
					return 1;
				}
			}

			public void OnCreate ()
			{
				// Binding happens only when the provider app is installed; otherwise the
				// connection stays null and the list stays empty.
				if (DreamClockUtil.IsDashClockInstalled (this.context)) {
					// An existing connection is reused, and a bind is requested only while it is
					// not connected.
					this.dashclock_service_conn = this.dashclock_service_conn ?? new DashClockServiceConnection ();
					if (!dashclock_service_conn.IsConnected) {
						var intent = new Intent ("com.google.android.apps.dashclock.action.BIND_SERVICE");
						intent.SetPackage ("net.nurik.roman.dashclock");
						try {
							context.BindService (intent, dashclock_service_conn, Bind.AutoCreate);
						} catch (Java.Lang.SecurityException e) {
							// A refused bind is logged and shown to the user as a toast; the
							// connection object is kept but stays unconnected.
							Log.Error (TAG, e, "Failed to bind to DashClockService");
							Toast.MakeText (context, Resource.String.could_not_connect_widget_message, ToastLength.Long).Show ();
						}
					}
				}
			}
			
			private Bitmap GetIconForExtension (VisibleExtension ext)
			{
				return DreamClockUtil.GetIconForDashClockExtension (context, ext);
			}
			
			public void OnDataSetChanged ()
			{
				if (dashclock_service_conn == null)
					return;

				if (dashclock_service_conn.IsConnected) 					
					dashclock_service_conn.RefreshVisibleExtensions ();
				else
					dashclock_service_conn.Connected += OnDashClockServiceConnected;				
			}

			public void OnDestroy ()
			{
				if (dashclock_service_conn != null) {
					// The handler is removed and the field cleared, so a later OnDataSetChanged
					// returns at once.
					context.UnbindService (dashclock_service_conn);
					dashclock_service_conn.Connected -= OnDashClockServiceConnected;		
					dashclock_service_conn = null;
				}
			}
		}

		public override IRemoteViewsFactory OnGetViewFactory (Intent intent)
		{
			return new ListRemoteViewsFactory (this, intent);
		}
	}
}
