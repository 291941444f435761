/*
 * Binder interface that fetches the visible extension list and asks the provider to update
 * extensions.
 */
using Android.Runtime;
using Android.OS;
using Android.Content;

namespace Com.Google.Android.Apps.Dashclock.Api
{
    public interface IDashClockDataProvider : IInterface, global::Android.Runtime.IJavaObject
    {

        JavaList GetVisibleExtensionData();

        void UpdateExtensions();
    }
}
