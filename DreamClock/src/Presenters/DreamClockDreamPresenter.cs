/*
 * Reads the clock model once at construction and pushes its two daydream settings, wallpaper and
 * animation, into the view; nothing is kept afterwards.
 */
using DreamClock.Local;
using DreamClock.Views;

namespace DreamClock.Presenters
{
	public class DreamClockDreamPresenter
	{
		public DreamClockDreamPresenter (IDreamClockDreamView view, IDreamClockModelStore store, string clockModelId)
		{
			var model = store.GetClockModel (clockModelId);
			view.SetShowWallpaper (model.ShowWallpaperInDayDream);
			view.SetAnimate (model.AnimateInDayDream);
		}
	}
}
