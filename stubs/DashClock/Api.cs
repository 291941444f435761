// Stand-in for the DashClock app (net.nurik.roman.dashclock): its API's extension data, as the app reads it.
using Android.Content;
using Android.OS;

namespace Com.Google.Android.Apps.Dashclock.Api
{
	/// <summary>
	/// Only getters are public here, and this class is filled only through its internal fields; the
	/// DashClock API's ExtensionData also has chainable setters and a visible flag.
	/// </summary>
	public class ExtensionData : Java.Lang.Object
	{
		internal string status, expanded_title, expanded_body;
		internal int icon;
		internal global::Android.Net.Uri icon_uri;
		internal Intent click_intent;

		public string Status ()
		{
			return status;
		}

		public string ExpandedTitle ()
		{
			return expanded_title;
		}

		public string ExpandedBody ()
		{
			return expanded_body;
		}

		public int Icon ()
		{
			return icon;
		}

		public global::Android.Net.Uri IconUri ()
		{
			return icon_uri;
		}

		public Intent ClickIntent ()
		{
			return click_intent;
		}
	}

	public class VisibleExtension : Java.Lang.Object, IParcelable
	{
		public static readonly IParcelableCreator Creator = new VisibleExtensionCreator ();

		readonly ExtensionData data;
		readonly global::Android.Content.ComponentName component_name;

		internal VisibleExtension (ExtensionData data, global::Android.Content.ComponentName componentName)
		{
			this.data = data;
			component_name = componentName;
		}

		public ExtensionData Data ()
		{
			return data;
		}

		public global::Android.Content.ComponentName ComponentName ()
		{
			return component_name;
		}

		public int DescribeContents ()
		{
			return 0;
		}

		public void WriteToParcel (Parcel dest, ParcelableWriteFlags flags)
		{
			dest.WriteString (component_name.PackageName);
			dest.WriteString (component_name.ClassName);
			dest.WriteString (data.status);
			dest.WriteString (data.expanded_title);
			dest.WriteString (data.expanded_body);
			dest.WriteInt (data.icon);
			dest.WriteString (data.icon_uri == null ? null : data.icon_uri.ToString ());
			dest.WriteString (data.click_intent == null ? null : data.click_intent.ToUri (IntentUriType.Scheme));
		}

		class VisibleExtensionCreator : Java.Lang.Object, IParcelableCreator
		{
			public Java.Lang.Object CreateFromParcel (Parcel source)
			{
				var component = new global::Android.Content.ComponentName (source.ReadString (), source.ReadString ());
				var data = new ExtensionData { status = source.ReadString (), expanded_title = source.ReadString (), expanded_body = source.ReadString (), icon = source.ReadInt () };
				string icon_uri = source.ReadString (), click_intent = source.ReadString ();
				data.icon_uri = icon_uri == null ? null : global::Android.Net.Uri.Parse (icon_uri);
				data.click_intent = click_intent == null ? null : Intent.ParseUri (click_intent, IntentUriType.Scheme);
				return new VisibleExtension (data, component);
			}

			public Java.Lang.Object[] NewArray (int size)
			{
				return new Java.Lang.Object [size];
			}
		}
	}
}
