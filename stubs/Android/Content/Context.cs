// Stand-in for the Android platform (Mono.Android): the core of Android.Content.Context that views use.
using Android.Content.Res;

namespace Android.Content
{
	public abstract partial class Context : Java.Lang.Object
	{
		internal static Context Application;

		public virtual Resources Resources => Resources.App;
		public virtual Context ApplicationContext => Application ?? this;
	}
}
