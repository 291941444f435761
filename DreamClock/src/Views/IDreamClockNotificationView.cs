/*
 * Notification clock setters for showing time, placement and large layout.
 */
namespace DreamClock.Views
{
	public interface IDreamClockNotificationView
	{
		void SetShowTime (bool show);
		void SetDisplayAtTop (bool displayAtTop);
		void SetUseLargeNotification (bool useLarge);
	}
}
