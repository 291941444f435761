/*
 * Holds one clock's appearance settings: on/off switches tagged with display names, which the
 * configuration presenter finds by reflection, plus one value per time position and single values
 * for the date. The constructor reads default sizes from the running application's resources, so a
 * model can only be built once that application object has been created. The settings store saves
 * models as JSON, and deserializing runs this constructor first, so the defaults fill any field
 * the stored text lacks.
 */
using System.Linq;
using Android.Graphics;
using DreamClock.Attributes;
using DreamClock.Views;

namespace DreamClock.Data
{
	public class DreamClockModel
	{
		/// <summary>
		/// Shape values at or above this mark index into the emoji list: shape 100 is the first
		/// emoji, 101 the second, and so on.
		/// </summary>
		public const int EMOJI_SHAPE_BASE = 100;

		[ValueEditor ("Show seconds")]
		public bool DisplaySeconds { get; set; }

		[ValueEditor ("Show colons")]
		public bool DisplayColons { get; set; }

		[ValueEditor ("Blink colons")]
		public bool BlinkColons { get; set; }

		[ValueEditor ("24-hour time")]
		public bool Is24Hour { get; set; }

		[ValueEditor ("Show date")]
		public bool DisplayDate { get; set; }

		[ValueEditor ("Show DashClock data")]
		public bool DisplayDashClockData { get; set; }

		[ValueEditor ("Show wallpaper")]
		public bool ShowWallpaperInDayDream { get; set; }

		[ValueEditor ("Animate clock")]
		public bool AnimateInDayDream { get; set; }

		/// <summary>
		/// The constructor fills eight entries in each of these arrays, one per time position,
		/// indexed by the clock's time-element selection.
		/// </summary>
		public int[] TimeSizes { get; set; }
		public CellShape[] TimeShapes { get; set; }
		public int[] TimeColors { get; set; }
		public GlyphAnimationType[] TimeAnimations { get; set; }

		public int DateSize { get; set; }
		public CellShape DateShape { get; set; }
		public int DateColor { get; set; }
		public GlyphAnimationType DateAnimation { get; set; }

		public DreamClockModel ()
		{
			var resources = DreamApplication.Instance.Resources;
			var white = Color.White.ToArgb ();
			// Only these three switches start on; the other booleans keep their false default.
			DisplaySeconds = DisplayColons = ShowWallpaperInDayDream = true;
			TimeSizes = Enumerable.Repeat (resources.GetDimensionPixelSize (Resource.Dimension.dreamclock_default_cell_size), 8).ToArray ();
			// Every time shape starts as the enum's zero value.
			TimeShapes = new CellShape [8];
			TimeColors = Enumerable.Repeat (white, 8).ToArray ();
			TimeAnimations = Enumerable.Repeat (GlyphAnimationType.Morph, 8).ToArray ();
			DateSize = resources.GetDimensionPixelSize (Resource.Dimension.min_cell_size);
			DateColor = white;
			DateAnimation = GlyphAnimationType.Morph;
		}
	}
}
