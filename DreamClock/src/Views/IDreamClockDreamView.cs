/*
 * Dream view that can toggle its wallpaper and its animation.
 */
namespace DreamClock.Views
{
	public interface IDreamClockDreamView
	{
		void SetShowWallpaper (bool show);
		void SetAnimate (bool animate);
	}
}
