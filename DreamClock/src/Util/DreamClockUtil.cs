/*
 * Helpers for the clock's visuals and for app widgets. One group quantizes a wallpaper bitmap to a
 * fixed palette of named colors and picks the colors that contrast with its most common color.
 * Another maps cell shapes to drawables, with shapes at or above an emoji base becoming text
 * drawables. Widget helpers turn launcher size options into cell counts and pick layouts by those
 * counts. DashClock helpers check for the service and load extension icons. Each member is static
 * and keeps no state except the palette and a log tag.
 */
using Android.Graphics;
using DreamClock.Data;
using Android.Content;
using Android.Content.Res;
using DreamClock.Local;
using System;
using System.Collections.Generic;
using Android.OS;
using System.Linq;
using Android.Appwidget;
using Android.Content.PM;
using Android.Util;
using Com.Google.Android.Apps.Dashclock.Api;
using DreamClock.Views;
using Android.Net;
using Java.IO;
using Android.Graphics.Drawables;
using DreamClock.Presenters;

namespace DreamClock.Util
{
	public class DreamClockUtil 
	{
		/// <summary>
		/// Every sampled pixel is snapped to the nearest of these colors, so the result of
		/// quantization can only contain values from this array.
		/// </summary>
		public static readonly Color[] AUTO_DREAM_PALLETTE = {Color.AliceBlue, Color.AntiqueWhite, Color.Aqua, Color.Aquamarine, Color.Azure, Color.Beige, Color.Bisque, Color.Black, Color.BlanchedAlmond, Color.Blue, Color.BlueViolet, Color.Brown, Color.BurlyWood, Color.CadetBlue, Color.Chartreuse, Color.Chocolate, Color.Coral, Color.CornflowerBlue, Color.Cornsilk, Color.Crimson, Color.Cyan, Color.DarkBlue, Color.DarkCyan, Color.DarkGoldenrod, Color.DarkGray, Color.DarkGreen, Color.DarkKhaki, Color.DarkMagenta, Color.DarkOliveGreen, Color.DarkOrange, Color.DarkOrchid, Color.DarkRed, Color.DarkSalmon, Color.DarkSeaGreen, Color.DarkSlateBlue, Color.DarkSlateGray, Color.DarkTurquoise, Color.DarkViolet, Color.DeepPink, Color.DeepSkyBlue, Color.DimGray, Color.DodgerBlue, Color.Firebrick, Color.FloralWhite, Color.ForestGreen, Color.Fuchsia, Color.Gainsboro, Color.GhostWhite, Color.Gold, Color.Goldenrod, Color.Gray, Color.Green, Color.GreenYellow, Color.Honeydew, Color.HotPink, Color.IndianRed, Color.Indigo, Color.Ivory, Color.Khaki, Color.Lavender, Color.LavenderBlush, Color.LawnGreen, Color.LemonChiffon, Color.LightBlue, Color.LightCoral, Color.LightCyan, Color.LightGoldenrodYellow, Color.LightGray, Color.LightGreen, Color.LightPink, Color.LightSalmon, Color.LightSeaGreen, Color.LightSkyBlue, Color.LightSlateGray, Color.LightSteelBlue, Color.LightYellow, Color.Lime, Color.LimeGreen, Color.Linen, Color.Magenta, Color.Maroon, Color.MediumAquamarine, Color.MediumBlue, Color.MediumOrchid, Color.MediumPurple, Color.MediumSeaGreen, Color.MediumSlateBlue, Color.MediumSpringGreen, Color.MediumTurquoise, Color.MediumVioletRed, Color.MidnightBlue, Color.MintCream, Color.MistyRose, Color.Moccasin, Color.NavajoWhite, Color.Navy, Color.OldLace, Color.Olive, Color.OliveDrab, Color.Orange, Color.OrangeRed, Color.Orchid, Color.PaleGoldenrod, Color.PaleGreen, Color.PaleTurquoise, Color.PaleVioletRed, Color.PapayaWhip, Color.PeachPuff, Color.Peru, Color.Pink, Color.Plum, Color.PowderBlue, Color.Purple, Color.Red, Color.RosyBrown, Color.RoyalBlue, Color.SaddleBrown, Color.Salmon, Color.SandyBrown, Color.SeaGreen, Color.SeaShell, Color.Sienna, Color.Silver, Color.SkyBlue, Color.SlateBlue, Color.SlateGray, Color.Snow, Color.SpringGreen, Color.SteelBlue, Color.Tan, Color.Teal, Color.Thistle, Color.Tomato, Color.Turquoise, Color.Violet, Color.Wheat, Color.White, Color.WhiteSmoke, Color.Yellow, Color.YellowGreen};

		static string TAG = "DreamClockUtil";

		/// <summary>
		/// Returns a sorted list from least to most prevalent color in bitmap.
		/// Warning: possibly very long running!
		/// </summary>
		public static IList<KeyValuePair<Color, int>> QuantizeBitmapColors(Bitmap bitmap, int pixelIncrement, Action<float> progressCallback)
		{
			Dictionary<Color,int> colorCounts = new Dictionary<Color, int> ();
			for (int i = 0; i < bitmap.Height; i += pixelIncrement) {
				for (int j = 0; j < bitmap.Width; j += pixelIncrement) {
					// GetPixel takes the column first, so j is X and i is Y.
					Color color = new Color(bitmap.GetPixel (j, i));
					Color quantizedColor = Color.White;
					// -1 marks "nothing checked yet", because a real distance is never negative.
					double shortestDistance = -1;
					foreach (var rawQuantizedColor in AUTO_DREAM_PALLETTE) {
						double computedDistance = ComputeColorDistance (rawQuantizedColor, color);
						// The comparison is strict, so on a tie the earlier palette entry keeps
						// the match.
						if (shortestDistance == -1 || computedDistance < shortestDistance) {
							quantizedColor = rawQuantizedColor;
							shortestDistance = computedDistance;
						}
					}
					if (colorCounts.ContainsKey (quantizedColor)) {
						colorCounts [quantizedColor]++;
					} else {
						colorCounts [quantizedColor] = 1;
					}
				}
                if (progressCallback != null) {
                	progressCallback((float)i / (float)bitmap.Height);
                }
			}
			var sortedColors = colorCounts.ToList ();
			// Sorts by count, ascending, so the most common quantized color comes last.
			sortedColors.Sort (delegate(KeyValuePair<Color, int> first, KeyValuePair<Color, int> next) {
				return first.Value.CompareTo (next.Value);
			});

			return sortedColors;
		}

		/// <summary>
		/// Treats the most common quantized color as the background. Only colors strictly brighter
		/// than it are kept if its brightness is at most 0.5, and only strictly darker ones if it
		/// is above. The background color itself therefore never appears, and the order stays least
		/// to most common. The bitmap must give at least one sample, or taking the last entry fails
		/// on an empty list.
		/// </summary>
		public static IList<Color> GetAutoDreamColors(Bitmap bitmap, int pixelIncrement, Action<float> progressCallback)
		{
			IList<KeyValuePair<Color, int>> colors = QuantizeBitmapColors (bitmap, pixelIncrement, progressCallback);
			var backgroundColor = colors [colors.Count - 1].Key;
			float bgColorBrightness = backgroundColor.GetBrightness ();

			List<Color> colorsToUse = new List<Color>();
			//If the background is light, use dark colors, if it's dark, use light colors
			foreach (KeyValuePair<Color, int> color in colors) {
				if (bgColorBrightness <= 0.5f) {
					if (color.Key.GetBrightness () > bgColorBrightness) {
						colorsToUse.Add (color.Key);
					} else {
						continue;
					}
				}

				// The two brightness branches cannot both apply to the same background, so each
				// color is tested against one rule only.
				if (bgColorBrightness > 0.5f) {
					if (color.Key.GetBrightness () < bgColorBrightness) {
						colorsToUse.Add (color.Key);
					} else {
						continue;
					}
				}
			}

			return colorsToUse;
		}

		/// <summary>
		/// Straight-line distance in RGB space, ignoring alpha; for example, black to white is the
		/// square root of 3 × 255², about 441.7.
		/// </summary>
		public static double ComputeColorDistance(Color c1, Color c2)
		{	
			double redTerm = Math.Pow (c1.R - c2.R, 2);
			double greenTerm = Math.Pow (c1.G - c2.G, 2);
			double blueTerm = Math.Pow (c1.B - c2.B, 2);
			return Math.Sqrt (redTerm + greenTerm + blueTerm);
		}

		/// <summary>
		/// Any shape not listed, including emoji shapes, falls back to the plain circle.
		/// </summary>
		private static int GetResourceForShape(CellShape shape)
		{
			switch(shape)
			{
			case CellShape.Circle:
				return Resource.Drawable.ic_digit_circle;
			case CellShape.CircleFilled:
				return Resource.Drawable.ic_digit_circle_filled;
			case CellShape.CircleGradientUp:
				return Resource.Drawable.ic_digit_circle_gradient_up;
			case CellShape.Square:
				return Resource.Drawable.ic_digit_square;
			case CellShape.SquareFilled:
				return Resource.Drawable.ic_digit_square_filled;
			case CellShape.SquareGradientUp:
				return Resource.Drawable.ic_digit_square_gradient_up;
			case CellShape.DiamondFilled:
				return Resource.Drawable.ic_digit_diamond_filled;
			case CellShape.DiamondGradientUp:
				return Resource.Drawable.ic_digit_diamond_gradient_up;
			case CellShape.RoundedRect:
				return Resource.Drawable.ic_digit_rounded_square;
			case CellShape.RoundedRectFilled:
				return Resource.Drawable.ic_digit_rounded_square_filled;
			case CellShape.RoundedRectGradientUp:
				return Resource.Drawable.ic_digit_rounded_square_gradient_up;
			default:
				return Resource.Drawable.ic_digit_circle;
			}
		}

		public static Drawable GetDrawableForShape(Context context, CellShape shape)
		{
			// Shape values start their emoji range at EMOJI_SHAPE_BASE; for example, base + 3
			// draws EMOJIS[3] as text. A value past the end of the emoji list throws on the index.
			if ((int)shape >= DreamClockModel.EMOJI_SHAPE_BASE) {
				int emojiIndex = (int)shape - DreamClockModel.EMOJI_SHAPE_BASE;
				return new TextDrawable (context, EmojiContainer.EMOJIS [emojiIndex]);
			}
			// Only shapes below the emoji base reach the resource lookup.
			return context.Resources.GetDrawable (GetResourceForShape (shape));
		}

		public static string GetStringForGlyphAnimationType(GlyphAnimationType animationType)
		{
			switch (animationType) {
			case GlyphAnimationType.Fade:
				return DreamApplication.Instance.Resources.GetString (Resource.String.glyph_animation_type_fade);
			case GlyphAnimationType.Morph:
				return DreamApplication.Instance.Resources.GetString (Resource.String.glyph_animation_type_morph);
			case GlyphAnimationType.None:
				return DreamApplication.Instance.Resources.GetString (Resource.String.glyph_animation_type_none);
			default:
				// An unknown animation type gives an empty label rather than throwing.
				return string.Empty;
			}
		}

		/// <summary>
		/// Returns the first attribute whose Type matches, or null if none does.
		/// </summary>
		public static TimeOptionValueEditorAttribute GetValueEditorForDigitOption (TimeOptionValueEditorAttribute[] attributes, OptionType option)
		{
			foreach (TimeOptionValueEditorAttribute va in attributes) {
				if (va.Type == option) {
					return va;
				}
			}
			return null;
		}

		public static Bundle GetWidgetOptions (Context context, int widgetId)
		{
			AppWidgetManager appWidgetManager = AppWidgetManager.GetInstance (context);
			return appWidgetManager.GetAppWidgetOptions (widgetId);
		}

		/// <summary>
		/// Reads the host category from the widget options; when the key is absent the widget is
		/// treated as not on the home screen.
		/// </summary>
		public static bool IsWidgetOnHomeScreen (Context context, int widgetId)
		{
			Bundle options = GetWidgetOptions (context, widgetId);
			var appWidgetCategoryKey = "appWidgetCategory";
			if (options.ContainsKey (appWidgetCategoryKey)) {
				AppWidgetCategory category = (AppWidgetCategory)options.GetInt (appWidgetCategoryKey);
				return category == AppWidgetCategory.HomeScreen;
			} else {
				return false;
			}
		}

		/// <summary>
		/// Spinner position 2 maps to daydream and 1 to keyguard; 0 and any other value, negatives
		/// included, map to the home screen.
		/// </summary>
		public static string GetModelIdForSpinnerItemAtPosition(int position)
		{
			switch (position) {
			case 2:
				return DreamClockSettings.DAYDREAM_CLOCK_MODEL_ID;
			case 1:
				return DreamClockSettings.KEYGUARD_CLOCK_MODEL_ID;
			default:
				return DreamClockSettings.HOMESCREEN_CLOCK_MODEL_ID;
			}
		}

		/// <summary>
		/// Counts DashClock as installed when at least one service answers its bind action.
		/// </summary>
		public static bool IsDashClockInstalled (Context context)
		{
			PackageManager packageManager = context.PackageManager;
			Intent dashClockIntent = new Intent();
			dashClockIntent.SetAction ("com.google.android.apps.dashclock.action.BIND_SERVICE");
			IList<ResolveInfo> dashClockServices = packageManager.QueryIntentServices (dashClockIntent, 0);
			return dashClockServices != null && dashClockServices.Count > 0;
		}

		/// <summary>
		/// Converts the launcher's minimum size in dp to cells as (size + 30) / 70, rounded down;
		/// for example, a width of 250 gives 280 / 70 = 4 columns and a height of 110 gives 2 rows.
		/// Missing options give 0, so 0 cells. The result is ordered columns first, then rows.
		/// </summary>
		public static int[] GetCurrentWidgetSizeInCells (Context context, int widgetId)
		{
			AppWidgetManager appWidgetManager = AppWidgetManager.GetInstance (context);
			Bundle options = appWidgetManager.GetAppWidgetOptions (widgetId);
			int width = options.GetInt (AppWidgetManager.OptionAppwidgetMinWidth, 0);
			int height = options.GetInt (AppWidgetManager.OptionAppwidgetMinHeight, 0);
			int numRows = (height + 30) / 70;
			int numColumns = (width + 30) / 70;
			return new int[]{ numColumns, numRows };
		}

		/// <summary>
		/// Without DashClock the plain clock layout is used, whatever the size.
		/// </summary>
		public static int GetLayoutForCurrentWidgetSize (Context context, int widgetId, bool displayingDashClock)
		{
			if (!displayingDashClock) {
				return Resource.Layout.widget_dream_clock;
			}
			var widgetSizes = GetCurrentWidgetSizeInCells (context, widgetId);
			int numColumns = widgetSizes [0];
			int numRows = widgetSizes [1];
			//Determine the size of the widget to lay out the clock properly
			if (numColumns >= 4 && numRows >= 3) {
				return Resource.Layout.dream_clock_with_dashclock_clock_left;
			} else if (numColumns >= 3 && numRows == 1) {
				return Resource.Layout.dream_clock_appwidget_clock_only;
			} else if (numColumns >= 3 && numRows >= 2) {
				return Resource.Layout.dream_clock_with_dashclock_clock_bottom;
			} else {
				return Resource.Layout.widget_dream_clock;
			}
		}

		/// <summary>
		/// Uses the same size thresholds as GetLayoutForCurrentWidgetSize, so each item layout
		/// matches its clock layout.
		/// </summary>
		public static int GetDashClockItemLayoutForCurrentWidgetSize (Context context, int widgetId)
		{
			var widgetSizes = GetCurrentWidgetSizeInCells (context, widgetId);
			int numColumns = widgetSizes [0];
			int numRows = widgetSizes [1];
			if (numColumns >= 4 && numRows >= 3) {
				//5x3
				return Resource.Layout.list_item_dashclock_extension;
			} else if ((numColumns >= 3 && numRows >= 2)) {
				//4x2, 5x2
				return Resource.Layout.list_item_dashclock_extension_viewflipper;
			} else {
				//Any other size
				return Resource.Layout.list_item_dashclock_extension_list;
			}
		}

		/// <summary>
		/// An icon URI takes precedence over a resource id. If the URI exists but fails to load,
		/// the result is null and the resource id is not tried. A resource id is loaded through a
		/// context for the extension's own package. Null is returned when neither gives a bitmap or
		/// that package cannot be found.
		/// </summary>
		public static Bitmap GetIconForDashClockExtension(Context context, VisibleExtension extension)
		{
			if (extension.Data ().IconUri () != null) {
				return GetIconForUri (context, extension.Data ().IconUri ());
			} else if (extension.Data ().Icon () > 0) {
				//If the extension has an icon specified, load it out of the other package
				try {
					Context extensionContext = context.CreatePackageContext (extension.ComponentName ().PackageName, 0);
					Resources resources = extensionContext.Resources;
					return BitmapFactory.DecodeResource (resources, extension.Data ().Icon ());
				} catch (PackageManager.NameNotFoundException e) {
					Log.Error (TAG, e, "Could not access package for extension: {0}", extension.ComponentName ());
				}
			}
			return null;
		}

		/// <summary>
		/// Opens the URI read-only and decodes it. The finally block closes the descriptor even if
		/// decoding throws. I/O and security exceptions are logged and give null.
		/// </summary>
		public static Bitmap GetIconForUri(Context context, Android.Net.Uri uri) {
			try {
				ParcelFileDescriptor parcelFileDescriptor = context.ContentResolver.OpenFileDescriptor(uri, "r");
				if (parcelFileDescriptor != null) {
					try {
						return BitmapFactory.DecodeFileDescriptor(parcelFileDescriptor.FileDescriptor);
					} finally {
						parcelFileDescriptor.Close();
					}
				}
			} catch (Java.IO.IOException e) {
				Log.Error(TAG, e, "Caught exception when getting icon for uri: {0}", uri);
			} catch (Java.Lang.SecurityException e) {
				Log.Error(TAG, e, "Caught exception when getting icon for uri: {0}", uri);
			}
			return null;
		}

		/// <summary>
		/// Draws the source into a new ARGB_8888 bitmap of the same size, then fills it with the
		/// color using SrcIn. The fill keeps only the source's alpha, so the result is the source's
		/// silhouette in one solid color.
		/// </summary>
		public static Bitmap FlattenBitmapToColor(Bitmap bitmap, Color color)
		{
			Bitmap output = Bitmap.CreateBitmap(bitmap.Width, bitmap.Height, Bitmap.Config.Argb8888);
			Canvas canvas = new Canvas(output);
			canvas.DrawBitmap(bitmap, 0, 0, new Paint());
			canvas.DrawColor(color, PorterDuff.Mode.SrcIn);
			return output;
		}
	}
}
