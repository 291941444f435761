/*
 * A vertical LinearLayout that inflates a clock layout, sorts the SelectableFixedMatrix children
 * of its time and date containers into digit and separator lists, and styles each child from XML
 * attributes or from per-position setters. UpdateTime formats DateTime.Now and writes each digit
 * character into the time child at the same character position. When SelfUpdate is on, it reposts
 * itself every 1000 ms. In edit mode, click handlers toggle the selection of time elements or of
 * the date container, keep the two exclusive, and raise the selection events. Initialize must read
 * attributes and populate the child lists before any setter that indexes them runs.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Animation;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using System.Collections.Generic;
using System.Linq;
using System;
using DreamClock.Util;
using System.Globalization;
using Android.Graphics.Drawables;
using Java.Lang;
using DreamClock.Views;
using DreamClock.Data;

namespace DreamClock.Widgets
{
	public class DreamClock : LinearLayout, IDreamClockView
	{
		/// <summary>
		/// Each entry has 15 flags and is passed with width 3 and height 5; only the "/" entry is
		/// read here, for both date separators.
		/// </summary>
		static IDictionary<string, bool[]> non_digit_definitions = new Dictionary<string, bool[]>
		{
			{ "/", new bool[] { false, false, true, false, false, true, false, true, false, true, false, false, true, false, false } },
			{ ":", new bool[] { false, false, false, false, true, false, false, false, false, false, true, false, false, false, false } }
		};

		/// <summary>
		/// Each entry has 5 flags and is passed with width 1 and height 5; both time colons use
		/// this ":" entry.
		/// </summary>
		static IDictionary<string, bool[]> non_digit_definitions1x5 = new Dictionary<string, bool[]>
		{
			{ ":", new bool[] { false, true, false, true, false } }
		};

		/// <summary>
		/// Defaults to true, so the one-argument and XML constructors start the one-second tick
		/// loop from Initialize.
		/// </summary>
		bool self_update = true;
		/// <summary>
		/// Created once and reused, so RemoveCallbacks can find the same delegate instance that
		/// PostDelayed queued earlier.
		/// </summary>
		Action self_update_tick;
		public bool AnimateOnSelfUpdate = true;

		#region Basic Overrides

		public DreamClock(Context context) : base (context) { Initialize(null); }

		public DreamClock(Context context, IAttributeSet attrs) : base (context, attrs) { Initialize(attrs); }

    	public DreamClock(Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { Initialize(attrs); }

		/// <summary>
		/// Both flags are set before Initialize so that its SelfUpdate check starts the tick loop
		/// or skips it.
		/// </summary>
		public DreamClock(Context context, bool selfUpdate) : base(context) { AnimateOnSelfUpdate=self_update = selfUpdate; Initialize(null); }

		public bool SelfUpdate
		{
			get { return self_update; }
			// Turning this on schedules the next tick through UpdateTime. Turning it off removes
			// nothing, so a tick already queued still runs once but no longer reposts.
			set
			{ 
				self_update=value;
				if (self_update)
				{
					UpdateTime(AnimateOnSelfUpdate);
				}
			}
		}

		#endregion

		#region Endpoints

		public event EventHandler<ElementActivatedArgs> SelectedDigitPositionsChanged;
		public event EventHandler<ElementActivatedArgs> SelectedColonPositionsChanged;
		public event EventHandler<ElementActivatedArgs> DateActivated;

		#endregion

		// child widgets
		ViewGroup date_container;
		ViewGroup time_container;

		IList<SelectableFixedMatrix> date_digits = new List<SelectableFixedMatrix>(8);
		IList<SelectableFixedMatrix> slashes = new List<SelectableFixedMatrix>(2);

		/// <summary>
		/// Holds only the digit children; the colons are kept apart in colons.
		/// </summary>
		public IList<SelectableFixedMatrix> TimeDigits { get { return time_digits; } }
		IList<SelectableFixedMatrix> time_digits = new List<SelectableFixedMatrix>(6);
		IList<SelectableFixedMatrix> colons = new List<SelectableFixedMatrix>(2);

		int hour_cell_size;
		int minute_cell_size;
		int second_cell_size;

		bool edit_mode = false;
		public bool EditMode
		{
			// Acts only when the value changes, so the Click handlers are never attached twice.
			// Leaving edit mode detaches them and clears the selection without raising any event.
			set
			{
				if (value != edit_mode)
				{
					edit_mode = value;
					if (edit_mode)
					{
						HookUpDigitClickHandlers();
						HookUpColonClickHandlers();
					}
					else
					{
						DeselectDigits(true);
						DeselectColons(true);
					}
				}
			}

			get { return edit_mode; }
		}

		/// <summary>
		/// Holds one flag per time_container child in layout order, colons included; the cast
		/// assumes every child is a SelectableFixedMatrix.
		/// </summary>
		public bool[] TimeElementSelectionStates
		{
			get
			{
				var selection = new bool[time_container.ChildCount];
				for (int i = 0; i < time_container.ChildCount; i++)
				{
					var child = (SelectableFixedMatrix)time_container.GetChildAt(i);
					selection[i] = child.Selected;
				}
				return selection;
			}
		}

		public bool HasSelectedTimeElements
		{
			get { return TimeElementSelectionStates.Where (x => x).Count () > 0; }
		}

		public int SelectedTimeElementsCount
		{
			get { return TimeElementSelectionStates.Where (x => x).Count (); }
		}

		public int FirstSelectedTimeElementIndex
		{
			// Returns -1 when nothing is selected; each loop step rebuilds the selection array.
			get { for (int i = 0; i < TimeElementSelectionStates.Count(); i++) if (TimeElementSelectionStates [i]) return i; return -1; }
		}

		public bool IsDateSelected
		{
			get { return date_container.Selected; }
		}

		CellShape[] time_shapes;
		/// <summary>
		/// Entry i goes to child i of time_container, colons included, so the array must not be
		/// longer than the child count.
		/// </summary>
		public CellShape[] TimeShapes
		{
			get
			{
				return time_shapes;
			}

			set
			{
                var index = 0;
				time_shapes = value;
				foreach (var shape in value)
				{
                    var child = (SelectableFixedMatrix)time_container.GetChildAt(index);
					child.GetMatrixView<FixedMatrixView>().SetCellDrawable(DreamClockUtil.GetDrawableForShape(Context, shape));
					index++;
				}
			}
		}

        /// <summary>
        /// Initialize passes 8 sizes matching "hh:mm:ss": positions 2 and 5 are the colons and take
        /// the hour size, 3 and 4 take the minute size, and 6 and 7 take the second size.
        /// </summary>
        int[] time_sizes;
        public int[] TimeSizes
        {
            get
            {
                return time_sizes;
            }

            set
            {
                var index = 0;
                time_sizes = value;
                foreach (var size in value)
                {
                    var child = (SelectableFixedMatrix)time_container.GetChildAt(index);
                    child.GetMatrixView<FixedMatrixView>().SetCellDimensions(size, size);
                    index++;
                }
            }
        }

        int[] time_colors;
        /// <summary>
        /// Each entry is an ARGB int that is wrapped in a Color before it reaches the child.
        /// </summary>
        public int[] TimeColors
        {
            get
            {
                return time_colors;
            }

            set
            {
                var index = 0;
                time_colors = value;
                foreach (var color in value)
                {
                    var child = (SelectableFixedMatrix)time_container.GetChildAt(index);
                    child.GetMatrixView<FixedMatrixView>().SetCellColor(new Color(color));
                    index++;
                }
            }
        }

		bool display_date = false;
		public bool DisplayDate
		{
			get { return display_date; }
			set
			{ 
				// A change calls UpdateDate, which shows and fills the date container or sets it
				// to Gone.
				if (value != display_date)
				{
                    display_date = value;
                    UpdateDate();
				}
			}
		}

		GlyphAnimationType[] time_animations;
		/// <summary>
		/// UpdateTime reads this array by character position, so entries at the colon positions are
		/// also stored on the colon views.
		/// </summary>
		public GlyphAnimationType[] TimeAnimations
		{
			get
			{
				return time_animations;
			}

			set
			{
                var index = 0;
				time_animations = value;
				foreach (var anim in value)
				{
                    var child = (SelectableFixedMatrix)time_container.GetChildAt(index);
                    child.GetMatrixView<GlyphMatrixView>().GlyphAnimationType = anim;
					index++;
				}
			}
		}

		bool display_seconds = true;
		public bool DisplaySeconds
		{
			get
			{
				return display_seconds;
			}

			set
			{ 
				SetDisplaySeconds(value);
			}
		}

		bool display_colons = true;
		public bool DisplayColons
		{
			get
			{
				return display_colons;
			}

			set
			{
				SetDisplayColons(value);
			}
		}

		bool blink_colon = false;
		public bool BlinkColons
		{
			get
			{
				return blink_colon;
			}

			set
			{ 
				SetBlinkColon(value);
			}
		}

		/// <summary>
		/// Switching the format redraws at once with animation, whatever AnimateOnSelfUpdate says.
		/// </summary>
		bool is_24_hour = false;
		public bool Is24Hour
		{
			get
			{
				return is_24_hour;
			}

			set
			{ 
				if (value != is_24_hour)
				{
					is_24_hour = value;
					// Both formats have 8 characters with colons at positions 2 and 5, so the
					// child mapping is the same. "HH" gives 00–23 and "hh" gives 01–12.
					time_format = is_24_hour ? "HH:mm:ss" : "hh:mm:ss";
					UpdateTime(true);
				}
			}
		}

        /// <summary>
        /// Transparent is used only when neither digitCellLayout nor digitCellDrawable is supplied;
        /// see InitializeChild.
        /// </summary>
        Color cell_color = Color.Transparent;

        int cell_layout_resource;
        int cell_drawable;

        /// <summary>
        /// Each character position maps one-to-one to a time_container child index in UpdateTime.
        /// </summary>
        string time_format = "hh:mm:ss";

        int date_color;
		public int DateColor
		{
			get { return date_color; }
			set
			{
				// Setting the value it already holds does nothing. date_color starts at 0, so an
				// assignment of 0 is skipped until another color has been set.
				if (date_color == value)
					return;

				date_color = value;
                for (int i = 0; i < date_container.ChildCount; i++)
				{
                    var child = (SelectableFixedMatrix)date_container.GetChildAt(i);
                    child.GetMatrixView<FixedMatrixView>().SetCellColor(new Color(value));
				}
			}
		}

        int date_size;
		public int DateSize
		{
			get { return date_size; }
			set
			{
				if (date_size == value)
					return;

				date_size = value;
                for (int i = 0; i < date_container.ChildCount; i++)
                {
                    var child = (SelectableFixedMatrix)date_container.GetChildAt(i);
                    child.GetMatrixView<FixedMatrixView>().SetCellDimensions(value, value);
                }
			}
		}

		GlyphAnimationType date_animation;
		public GlyphAnimationType DateAnimation
		{
			get { return date_animation; }
			set
			{
				if (date_animation == value)
					return;

				date_animation = value;
                for (int i = 0; i < date_container.ChildCount; i++)
                {
                    var child = (SelectableFixedMatrix)date_container.GetChildAt(i);
                    child.GetMatrixView<GlyphMatrixView>().GlyphAnimationType = value;
                }
			}
		}

		CellShape date_shape;
		public CellShape DateShape
		{
			get { return date_shape; }
			set
			{
				if (date_shape == value)
					return;

				date_shape = value;
                for (int i = 0; i < date_container.ChildCount; i++)
                {
                    var child = (SelectableFixedMatrix)date_container.GetChildAt(i);
                    child.GetMatrixView<FixedMatrixView>().SetCellDrawable(DreamClockUtil.GetDrawableForShape(Context, value));
                }
			}
		}

		/// <summary>
		/// Always reads false, and the setter ignores its value.
		/// </summary>
		public bool UseShadow
		{
			get { return false; }
			set { }
		}

		#region Display Methods

		/// <summary>
		/// The last two time digits are the seconds. The second colon may show only when both
		/// seconds and colons are displayed, so hiding seconds always hides it, and showing seconds
		/// restores it only if colons are on.
		/// </summary>
		void SetDisplaySeconds(bool visible)
        {
			display_seconds = visible;

			var bottomEnd = time_digits[time_digits.Count - 2];

			ViewStates vis = visible ? ViewStates.Visible : ViewStates.Gone;

			time_digits[time_digits.Count - 1].Visibility = vis;
			bottomEnd.Visibility = vis;
			if (!visible)
			{
				colons[1].Visibility = ViewStates.Gone;
			}
			else if (display_colons)
			{
				colons[1].Visibility = ViewStates.Visible;
			}
		}

        /// <summary>
        /// Hiding the colons stops blinking first. The second colon also depends on
        /// display_seconds, so turning colons on while seconds are hidden shows only the first
        /// colon.
        /// </summary>
        void SetDisplayColons(bool visible)
        {
            display_colons = visible;
            if (!visible)
			{
				SetBlinkColon(false);
			}

			ViewStates vis = visible ? ViewStates.Visible : ViewStates.Gone;

			colons[0].Visibility = vis;
			if (!visible)
			{
				colons[1].Visibility = ViewStates.Gone;
			}
			else if (display_seconds)
			{
				colons[1].Visibility = ViewStates.Visible;
			}
        }

        /// <summary>
        /// Enabling blinking records display_colons as true and starts the alpha loop. Visibility
        /// is changed only by SetDisplayColons.
        /// </summary>
        void SetBlinkColon(bool blink)
        {
            blink_colon = blink;
            if (blink_colon)
            {
                display_colons = blink_colon;
				BlinkColon();
            }
			else if (!blink_colon && display_colons)
            {
				foreach (var colon in colons)
				{
					if (colon.Alpha != 1)
					{
						colon.Animate().Alpha(1);
					}
				}
            }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Order matters here. Attributes are read before InitializeChildren so that
        /// InitializeChild sees the cell layout, drawable and color. The children are populated
        /// before the SetDisplay* calls and the Time* setters, which index colons, time_digits and
        /// the container children.
        /// </summary>
        void Initialize(IAttributeSet attrs)
        {
            LayoutTransition = new LayoutTransition();
			// Gives the defaults for the no-attribute constructors; InitializeAttributes sets the
			// same default again before applying any overrides.
			hour_cell_size = minute_cell_size = second_cell_size = Resources.GetDimensionPixelSize (Resource.Dimension.dreamclock_default_cell_size);
			Orientation = Android.Widget.Orientation.Vertical;
            Inflate(Context, Resource.Layout.dream_clock, this);

			if (attrs != null)
			{
					InitializeAttributes(attrs);
			}

			InitializeChildren();

			// These replay the flag values, which XML may have changed, onto the freshly populated
			// views.
			SetDisplayColons(display_colons);
			SetDisplaySeconds(display_seconds);
			SetBlinkColon(blink_colon);

			{
				var h = hour_cell_size;

				TimeSizes = new int[] { h, h, h, minute_cell_size, minute_cell_size, h, second_cell_size, second_cell_size };
				TimeColors = new int[] { cell_color.ToArgb(), cell_color.ToArgb(), cell_color.ToArgb(), cell_color.ToArgb(), 
					cell_color.ToArgb(), cell_color.ToArgb(), cell_color.ToArgb(), cell_color.ToArgb() };
				TimeAnimations = new GlyphAnimationType[]{ GlyphAnimationType.Morph, GlyphAnimationType.Morph, GlyphAnimationType.Morph, 
					GlyphAnimationType.Morph, GlyphAnimationType.Morph, GlyphAnimationType.Morph, GlyphAnimationType.Morph, GlyphAnimationType.Morph };

				DateSize = Resources.GetDimensionPixelSize (Resource.Dimension.min_cell_size);
				// Opaque green as an ARGB int. It differs from the initial 0, so the setter does
				// apply it.
				DateColor = (int)Color.Argb (255, 0, 255, 0);

                // Starts the one-second self-update loop on the first draw when SelfUpdate is on.
                if (SelfUpdate)
				{
					UpdateTime(AnimateOnSelfUpdate);
				}
			}
        }

        void InitializeAttributes(IAttributeSet attrs)
		{
			hour_cell_size = Resources.GetDimensionPixelSize(Resource.Dimension.dreamclock_default_cell_size);
			minute_cell_size = second_cell_size = hour_cell_size;
			// Each Get call falls back to the field's current value, so a missing attribute keeps
			// the default. Recycle must come after the last read.
			var a = Resources.ObtainAttributes(attrs, Resource.Styleable.DreamClock);
			cell_layout_resource = a.GetResourceId(Resource.Styleable.DreamClock_digitCellLayout, cell_layout_resource);
            cell_color = a.GetColor(Resource.Styleable.DreamClock_digitCellColor, (int)cell_color);
            cell_drawable = a.GetResourceId(Resource.Styleable.DreamClock_digitCellDrawable, cell_drawable);
            display_colons = a.GetBoolean(Resource.Styleable.DreamClock_displayColons, display_colons);
            display_seconds = a.GetBoolean(Resource.Styleable.DreamClock_displaySeconds, display_seconds);
            blink_colon = a.GetBoolean(Resource.Styleable.DreamClock_blinkColon, blink_colon);
			hour_cell_size = a.GetDimensionPixelSize(Resource.Styleable.DreamClock_hourCellSize, hour_cell_size);
			minute_cell_size = a.GetDimensionPixelSize(Resource.Styleable.DreamClock_minuteCellSize, minute_cell_size);
			second_cell_size = a.GetDimensionPixelSize(Resource.Styleable.DreamClock_secondCellSize, second_cell_size);
			a.Recycle();
		}

        void InitializeChildren()
        {
			time_container = FindViewById<ViewGroup>(Resource.Id.time_container);
			date_container = FindViewById<ViewGroup>(Resource.Id.date_container);
			PopulateDigitList(time_container, time_digits, colons);
			PopulateDigitList(date_container, date_digits, slashes);
			// Separators are static glyphs set with no animation. The slashes are 3×5 and the
			// colons are 1×5.
			slashes[0].GetMatrixView<GlyphMatrixView>().SetGlyphDefinition(non_digit_definitions["/"], 3, 5, GlyphAnimationType.None);
			slashes[1].GetMatrixView<GlyphMatrixView>().SetGlyphDefinition(non_digit_definitions["/"], 3, 5, GlyphAnimationType.None);
			colons[0].GetMatrixView<GlyphMatrixView>().SetGlyphDefinition(non_digit_definitions1x5[":"], 1, 5, GlyphAnimationType.None);
			colons[1].GetMatrixView<GlyphMatrixView>().SetGlyphDefinition(non_digit_definitions1x5[":"], 1, 5, GlyphAnimationType.None);

			// The date click handler is attached here, outside EditMode, so tapping the date
			// toggles its selection in any mode.
			date_container.Click += date_container_Click;

			// Animates the Gone/Visible changes made to the seconds and colon views.
			time_container.LayoutTransition = new LayoutTransition ();
        }

        /// <summary>
        /// Every child is styled through InitializeChild. Children backed by DigitMatrixView go to
        /// digitList in layout order and all others go to nonDigitList, so colons[0] is the first
        /// separator child in the layout.
        /// </summary>
        void PopulateDigitList(ViewGroup container, IList<SelectableFixedMatrix> digitList, 
            IList<SelectableFixedMatrix> nonDigitList)
        {
            for (int i = 0; i < container.ChildCount; i++)
            {
                var child = (SelectableFixedMatrix) container.GetChildAt(i);
                InitializeChild(child.GetMatrixView<FixedMatrixView>());
                if (child.GetMatrixViewType() == typeof(DigitMatrixView))
                {
                    digitList.Add(child);
                }
                else
                {
                    nonDigitList.Add(child);
                }
            }
        }

        #endregion

		#region Updates

        void InitializeChild(FixedMatrixView digit)
        {
            // The precedence is cell layout, then drawable resource, then color. A resource id of
            // 0 means that attribute was not supplied.
            if (cell_layout_resource != 0)
            {
                digit.SetCellLayout(cell_layout_resource);
            }
            else if (cell_drawable != 0)
            {
                digit.SetCellDrawableResource(cell_drawable);
            }
            else
            {
                digit.SetCellColor(cell_color);
            }
        }

		#endregion

		#region Time Update

		public void UpdateTime(bool animated)
        {
			// Only characters that parse as digits update a view, but index advances for every
			// character. For 09:05:07, children 0, 1, 3, 4, 6 and 7 get 0, 9, 0, 5, 0 and 7, and
			// the colon children 2 and 5 are left alone.
			var key = DateTime.Now.ToString(time_format);
            var index = 0;
            foreach (var c in key)
            {
                int i = 0;
                if (int.TryParse(new string(c, 1), out i))
                {
					var child = time_container.GetChildAt(index);
					DigitMatrixView digit = null;
					// A child may be a SelectableFixedMatrix wrapper or a bare DigitMatrixView,
					// and both cases are handled.
					if (child is SelectableFixedMatrix)
					{
						digit = ((SelectableFixedMatrix)child).GetMatrixView<DigitMatrixView>();
					}
					else
					{
						digit = (DigitMatrixView)child;
					}
                    digit.SetDisplayedDigit(i, animated ? TimeAnimations[index] : GlyphAnimationType.None);
                }
                index++;
            }

			UpdateDate();
			if (SelfUpdate)
			{
				// The old callback is removed before a new one is posted, so only one tick is ever
				// pending, even when UpdateTime is also called directly, for example from
				// Is24Hour.
				self_update_tick = self_update_tick ?? (() => UpdateTime(AnimateOnSelfUpdate));
				RemoveCallbacks(self_update_tick);
				PostDelayed(self_update_tick, 1000);
			}
        }

		void UpdateDate()
		{
			// A hidden date skips all parsing, so no digits are written while it is hidden.
			if (!display_date)
			{
                date_container.Visibility = ViewStates.Gone;
                
				return;
			}
            else
            {
                if (date_container.Visibility != ViewStates.Visible)
                {
                    date_container.Visibility = ViewStates.Visible;
                }
            }

			int index = 0;
			// The culture's short date pattern is split on '/', so part order follows the culture.
			// A pattern that gives anything other than three parts logs a warning and leaves the
			// date digits unchanged.
			var date = DateTime.Now.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern).Split('/');
            if (date.Length != 3)
            {
                Log.Warn("DreamClock", "Unsupported datetime pattern: {0}", (object[])date);
                return;
            }

			// One-character parts are padded with a leading zero, so a part "7" displays as 0 and
			// 7. Convert.ToInt32 throws FormatException if a part holds a non-digit character.
			if (date [0].Length == 1)
			{
				date_digits [0].GetMatrixView<DigitMatrixView>().SetDisplayedDigit(0, GlyphAnimationType.Morph);
                date_digits [1].GetMatrixView<DigitMatrixView>().SetDisplayedDigit(Convert.ToInt32(new string(date[0][0], 1)), GlyphAnimationType.Morph);
			}
			else
			{
                date_digits [0].GetMatrixView<DigitMatrixView>().SetDisplayedDigit(Convert.ToInt32(new string(date[0][0], 1)), GlyphAnimationType.Morph);
                date_digits [1].GetMatrixView<DigitMatrixView>().SetDisplayedDigit(Convert.ToInt32(new string(date[0][1], 1)), GlyphAnimationType.Morph);
			}
			if (date [1].Length == 1)
			{
                date_digits [2].GetMatrixView<DigitMatrixView>().SetDisplayedDigit(0, GlyphAnimationType.Morph);
                date_digits [3].GetMatrixView<DigitMatrixView>().SetDisplayedDigit(Convert.ToInt32(new string(date[1][0], 1)), GlyphAnimationType.Morph);
			}
			else
			{
                date_digits [2].GetMatrixView<DigitMatrixView>().SetDisplayedDigit(Convert.ToInt32(new string(date[1][0], 1)), GlyphAnimationType.Morph);
                date_digits [3].GetMatrixView<DigitMatrixView>().SetDisplayedDigit(Convert.ToInt32(new string(date[1][1], 1)), GlyphAnimationType.Morph);
			}
			// The third part fills date_digits from index 4 on. A four-character part uses indices
			// 4–7, and each call passes Morph explicitly, whatever DateAnimation holds.
			foreach (char c in date[2])
			{
                date_digits [index + 4].GetMatrixView<DigitMatrixView>().SetDisplayedDigit(Convert.ToInt32(new string(c, 1)), GlyphAnimationType.Morph);
				index++;
			}
		}

		#endregion

		#region Animations

        /// <summary>
        /// Each run fades toward the opposite of the first colon's current alpha over 500 ms. The
        /// end action calls BlinkColon again, so the loop keeps going until blink_colon becomes
        /// false.
        /// </summary>
        void BlinkColon()
        {
            if (!blink_colon)
                return;

            float alpha = (colons[0].Alpha == 0f) ? 1f : 0f;
            colons[0].Animate()
                    .SetDuration(500)
                    .Alpha(alpha)
                    .WithEndAction(new ActionRunnable(() => BlinkColon()));
            // The second colon follows the same alpha only while seconds are shown, because it is
            // hidden otherwise.
            if (display_seconds)
            {
                colons[1].Animate()
                        .SetDuration(500)
                        .Alpha(alpha)
                        .WithEndAction(new ActionRunnable(() => BlinkColon()));
            }
        }

		#endregion

		#region Event Handlers

		/// <summary>
		/// Selecting the date clears every time selection but keeps the click handlers attached. It
		/// then reports both selection changes with IsSelected false, because a null sender is
		/// passed. DateActivated is raised on every click, whether it selects or deselects.
		/// </summary>
		void date_container_Click (object sender, EventArgs args)
		{
			date_container.Selected = !date_container.Selected;
			if (date_container.Selected)
			{
				DeselectDigits (false);
				DeselectColons (false);
				OnDigitSelectionChanged (null);
				OnColonSelectionChanged (null);
			}

			OnDateContainerActivated ();
		}

		void OnDateContainerActivated()
		{
			var temp = DateActivated;
			if (temp != null)
				temp (this, new ElementActivatedArgs { IsSelected = date_container.Selected });
		}

        /// <summary>
        /// A newly selected digit takes the selection away from the date. DateActivated is raised
        /// before the digit event, so listeners see the date cleared first.
        /// </summary>
        void digit_Click(object sender, EventArgs args)
        {
            var digit = (SelectableFixedMatrix)sender;
            digit.Selected = !digit.Selected;
			if (digit.Selected && date_container.Selected)
			{
				date_container.Selected = false;
				OnDateContainerActivated ();
			}

            OnDigitSelectionChanged(digit);
        }

        /// <summary>
        /// A null digit reports IsSelected as false; the date click handler relies on this.
        /// </summary>
        void OnDigitSelectionChanged(SelectableFixedMatrix digit)
        {
            var temp = SelectedDigitPositionsChanged;
            if (temp != null)
				temp(this, new ElementActivatedArgs { IsSelected = digit != null && digit.Selected });
        }

		void OnAllDigitsSelectionChanged(bool selected)
		{
            var temp = SelectedDigitPositionsChanged;
			if (temp != null)
				temp(this, new ElementActivatedArgs { IsSelected = selected });
		}

        /// <summary>
        /// Only time digits get handlers; date digits are not individually selectable.
        /// </summary>
        void HookUpDigitClickHandlers()
        {
            foreach (var digit in time_digits)
            {
                digit.Click += digit_Click;
            }
        }

        /// <summary>
        /// Passing true is for leaving edit mode. The date click handler passes false so that the
        /// digits stay clickable.
        /// </summary>
        void DeselectDigits(bool detachHandlers)
        {
            foreach (var digit in time_digits)
            {
                if (detachHandlers)
                {
                    digit.Click -= digit_Click;
                }
                digit.Selected = false;
            }
        }

        /// <summary>
        /// Mirrors digit_Click: a selected colon clears the date selection and raises DateActivated
        /// before SelectedColonPositionsChanged.
        /// </summary>
        void colon_Click(object sender, EventArgs args)
        {
			var colon = (SelectableFixedMatrix)sender;
			colon.Selected = !colon.Selected;
			if (colon.Selected && date_container.Selected)
			{
				date_container.Selected = false;
				OnDateContainerActivated ();
			}

			OnColonSelectionChanged(colon);
        }

        void OnColonSelectionChanged(SelectableFixedMatrix colon)
        {
            var temp = SelectedColonPositionsChanged;
            if (temp != null)
				temp(this, new ElementActivatedArgs { IsSelected = colon != null && colon.Selected });
        }

        void HookUpColonClickHandlers()
        {
            foreach (var item in colons)
            {
                item.Click += colon_Click;
            }
        }

        void DeselectColons(bool detachHandlers)
        {
            foreach (var colon in colons)
            {
                if (detachHandlers)
                {
                    colon.Click -= colon_Click;
                }
                colon.Selected = false;
            }
        }

        /// <summary>
        /// Clears the date if it is selected and otherwise the time elements, because the click
        /// handlers keep the two selections exclusive.
        /// </summary>
        public void ClearAllSelections()
        {
			if (date_container.Selected)
			{
				date_container.Selected = false;
				OnDateContainerActivated ();
			}
			else
			{
				ClearTimeElementSelections();
			}
        }

		/// <summary>
		/// Selects every time child, colons included, and raises a single event with true; the date
		/// selection is not touched.
		/// </summary>
		public void SelectAllTimeElements()
		{
			for (int i = 0; i < time_container.ChildCount; i++)
			{
				var child = (SelectableFixedMatrix)time_container.GetChildAt(i);
				child.Selected = true;
			}
			OnAllDigitsSelectionChanged(true);
		}

		/// <summary>
		/// The event is raised only when something was actually selected, so repeated calls stay
		/// silent.
		/// </summary>
		public void ClearTimeElementSelections()
		{
			if (HasSelectedTimeElements)
			{
				for (int i = 0; i < time_container.ChildCount; i++)
				{
					var child = (SelectableFixedMatrix)time_container.GetChildAt(i);
					child.Selected = false;
				}

				OnAllDigitsSelectionChanged(false);
			}
		}

		/// <summary>
		/// Raises DateActivated only when the date was selected; otherwise it does nothing.
		/// </summary>
		public void ClearDateSelection()
		{	
			if (date_container.Selected)
			{
				date_container.Selected = false;
				OnDateContainerActivated();
				return;
			}
		}

		#endregion
	}
}
