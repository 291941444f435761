// Stand-in for the Android platform (Mono.Android): the core of Android.Content.Context that views use.
using Android.Content.Res;
using Android.Util;

namespace Android.Content
{
	public abstract partial class Context : Java.Lang.Object
	{
		internal static Context Application;

		public virtual Resources Resources => Resources.App;
		public virtual Context ApplicationContext => Application ?? this;
		public TypedArray ObtainStyledAttributes (IAttributeSet set, int [] attrs) => Resources.ObtainAttributes (set, attrs);
		public TypedArray ObtainStyledAttributes (IAttributeSet set, int [] attrs, int defStyleAttr, int defStyleRes) => Resources.ObtainAttributes (set, attrs);
	}
}
