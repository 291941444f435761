/*
 * Connects a clock view, a configuration view and a settings store for one stored clock model. The
 * constructor loads the model and pushes it to the clock. Attaching a configuration view fills its
 * option lists, subscribes to view and clock events and puts the clock in edit mode; detaching the
 * view, or Dispose, reverses those steps. Event handlers change the in-memory model and redraw the
 * clock through ShowModel, and nothing reaches the store until a save is requested.
 */
using System;
using System.Linq;
using System.Reflection;
using DreamClock.Attributes;
using DreamClock.Data;
using DreamClock.Local;
using DreamClock.Views;

namespace DreamClock.Presenters
{
	public class DreamClockConfigurationPresenter : IDisposable
	{
		IDreamClockConfigView configuration_view;
		IDreamClockView clock;
		IDreamClockModelStore store;
		string clock_model_id;
		DreamClockModel model;

		public DreamClockConfigurationPresenter (IDreamClockConfigView view, IDreamClockView clock, IDreamClockModelStore store, string clockModelId)
		{
			this.clock = clock;
			this.store = store;
			clock_model_id = clockModelId;
			// The model must be loaded before the view is attached, because FillOptions reads its
			// current values.
			UpdateClockFromModel ();
			ConfigurationView = view;
		}

		public IDreamClockConfigView ConfigurationView
		{
			get {
				return configuration_view;
			}
			set {
				// Listen works on whatever view the field holds, so the old view must be
				// unsubscribed before the field is replaced.
				if (configuration_view != null) {
					Listen (false);
					clock.EditMode = false;
				}
				configuration_view = value;
				if (value != null) {
					FillOptions ();
					Listen (true);
					clock.EditMode = true;
				}
			}
		}

		public void UpdateClockFromModel ()
		{
			// Replaces the working model, discarding any unsaved edits.
			model = store.GetClockModel (clock_model_id);
			ShowModel ();
		}

		public void SaveModel (Action completed)
		{
			store.SaveClockModel (model, clock_model_id, completed);
		}

		public void Dispose ()
		{
			ConfigurationView = null;
		}

		void ShowModel ()
		{
			clock.DisplaySeconds = model.DisplaySeconds;
			clock.DisplayColons = model.DisplayColons;
			// Written only when it differs, so the clock's setter runs only on a real change.
			if (clock.BlinkColons != model.BlinkColons)
				clock.BlinkColons = model.BlinkColons;
			clock.DisplayDate = model.DisplayDate;
			clock.Is24Hour = model.Is24Hour;
			clock.TimeSizes = model.TimeSizes;
			clock.TimeShapes = model.TimeShapes;
			clock.TimeColors = model.TimeColors;
			clock.TimeAnimations = model.TimeAnimations;
			clock.DateSize = model.DateSize;
			clock.DateShape = model.DateShape;
			clock.DateColor = model.DateColor;
			clock.DateAnimation = model.DateAnimation;
		}

		void FillOptions ()
		{
			var view = configuration_view;
			view.GlobalOptions = ModelOptions (false);
			view.DreamOptions = ModelOptions (true);
			view.NotificationOptions = new ValueEditorAttribute [0];
			view.DigitOptions = TimeOptions ();
			view.DateOptions = TimeOptions ();
			// The shapes offered are every enum value followed by one shape per emoji, numbered
			// from the emoji base; with twelve emojis that adds 100 through 111.
			view.AvailableDigitShapes = Enum.GetValues<CellShape> ().Concat (EmojiContainer.EMOJIS.Select ((e, i) => (CellShape)(DreamClockModel.EMOJI_SHAPE_BASE + i))).ToArray ();
			view.AvailableAnimations = Enum.GetValues<GlyphAnimationType> ();
		}

		/// <summary>
		/// Reflects over the model's public properties, keeps those carrying a ValueEditor
		/// attribute, and splits them by whether the property name contains DayDream, so two of the
		/// eight go to the dream list and six to the global list. Each result is a new attribute
		/// that holds the display name, the property name and the model's current value.
		/// </summary>
		ValueEditorAttribute[] ModelOptions (bool dream)
		{
			return typeof (DreamClockModel).GetProperties ()
				.Select (p => new { Property = p, Editor = p.GetCustomAttribute<ValueEditorAttribute> () })
				.Where (o => o.Editor != null && o.Property.Name.Contains ("DayDream") == dream)
				.Select (o => new ValueEditorAttribute (o.Editor.DisplayName) { AssociatedElementName = o.Property.Name, Value = o.Property.GetValue (model) })
				.ToArray ();
		}

		/// <summary>
		/// Builds a new array on each call, so the digit list and the date list don't share
		/// instances.
		/// </summary>
		static IOptionTypeValueEditorAttribute[] TimeOptions ()
		{
			return new IOptionTypeValueEditorAttribute[] {
				new TimeOptionValueEditorAttribute ("Color", OptionType.Color),
				new TimeOptionValueEditorAttribute ("Size", OptionType.Size),
				new TimeOptionValueEditorAttribute ("Shape", OptionType.Shape),
				new TimeOptionValueEditorAttribute ("Animation", OptionType.Animation)
			};
		}

		/// <summary>
		/// Adds or removes exactly the same handlers; digit and colon selection changes both go to
		/// one handler.
		/// </summary>
		void Listen (bool listen)
		{
			var view = configuration_view;
			if (listen) {
				view.DreamClockOptionActivated += view_DreamClockOptionActivated;
				view.DreamClockDigitOptionActivated += view_DreamClockDigitOptionActivated;
				view.SelectAllActivated += view_SelectAllActivated;
				view.DeselectAllActivated += view_DeselectAllActivated;
				view.EnableColorFilterActivated += view_EnableColorFilterActivated;
				view.AutoDreamColorCompleted += view_AutoDreamColorCompleted;
				view.SaveActivated += view_SaveActivated;
				clock.SelectedDigitPositionsChanged += clock_TimeSelectionChanged;
				clock.SelectedColonPositionsChanged += clock_TimeSelectionChanged;
				clock.DateActivated += clock_DateActivated;
			} else {
				view.DreamClockOptionActivated -= view_DreamClockOptionActivated;
				view.DreamClockDigitOptionActivated -= view_DreamClockDigitOptionActivated;
				view.SelectAllActivated -= view_SelectAllActivated;
				view.DeselectAllActivated -= view_DeselectAllActivated;
				view.EnableColorFilterActivated -= view_EnableColorFilterActivated;
				view.AutoDreamColorCompleted -= view_AutoDreamColorCompleted;
				view.SaveActivated -= view_SaveActivated;
				clock.SelectedDigitPositionsChanged -= clock_TimeSelectionChanged;
				clock.SelectedColonPositionsChanged -= clock_TimeSelectionChanged;
				clock.DateActivated -= clock_DateActivated;
			}
		}

		void ShowInitialValues (int color, int size, CellShape shape, GlyphAnimationType animation)
		{
			var view = configuration_view;
			var pager_view = view as IOptionsPagerAdapterView;
			view.SetInitialColorPickerColor (color);
			// When the view is a pager adapter view, the size is shifted by its seek bar minimum,
			// e.g. size 40 with a minimum of 10 shows as 30; any other view gets the raw size.
			view.SetInitialSize (size - (pager_view != null ? pager_view.SeekBarMin : 0));
			view.SetInitialShape (shape);
			view.SetInitialAnimation ((int)animation);
		}

		void clock_TimeSelectionChanged (object sender, ElementActivatedArgs args)
		{
			var selected = clock.HasSelectedTimeElements;
			configuration_view.ShowTimeOptionHeader (selected);
			if (selected) {
				// The first selected position's values stand for the whole selection.
				int i = clock.FirstSelectedTimeElementIndex;
				ShowInitialValues (model.TimeColors [i], model.TimeSizes [i], model.TimeShapes [i], model.TimeAnimations [i]);
			}
		}

		void clock_DateActivated (object sender, ElementActivatedArgs args)
		{
			configuration_view.ShowDateOptionHeader (args.IsSelected);
			if (args.IsSelected)
				ShowInitialValues (model.DateColor, model.DateSize, model.DateShape, model.DateAnimation);
		}

		void view_DreamClockOptionActivated (object sender, DreamClockGlobalOptionActivatedArgs args)
		{
			var property = typeof (DreamClockModel).GetProperty (args.ValueEditor.AssociatedElementName);
			// Every global option is handled as a boolean toggle of the named model property; the
			// lists are then rebuilt so the values they show match the model.
			property.SetValue (model, !(bool)property.GetValue (model));
			FillOptions ();
			ShowModel ();
		}

		void view_DreamClockDigitOptionActivated (object sender, DreamClockDigitOptionActivatedArgs args)
		{
			var type = args.ValueEditor.Type;
			// Every option value becomes an int: colors as ARGB, sizes in pixels, and shapes and
			// animations as enum numbers.
			int value = Convert.ToInt32 (args.ValueEditor.Value);
			// Picking an emoji shape without the purchase flag only shows the upsell and leaves
			// the model unchanged.
			if (type == OptionType.Shape && value >= DreamClockModel.EMOJI_SHAPE_BASE && !store.HasPurchasedEmojiPack1) {
				configuration_view.ShowEmojiPackUpsell ();
				return;
			}
			// A selected date takes the value on its own; otherwise each selected time position
			// gets it, e.g. selection states [true, false, true] update indices 0 and 2.
			if (clock.IsDateSelected) {
				if (type == OptionType.Color)
					model.DateColor = value;
				else if (type == OptionType.Size)
					model.DateSize = value;
				else if (type == OptionType.Shape)
					model.DateShape = (CellShape)value;
				else if (type == OptionType.Animation)
					model.DateAnimation = (GlyphAnimationType)value;
			} else {
				var selection = clock.TimeElementSelectionStates;
				for (int i = 0; i < selection.Length; i++) {
					if (!selection [i])
						continue;
					if (type == OptionType.Color)
						model.TimeColors [i] = value;
					else if (type == OptionType.Size)
						model.TimeSizes [i] = value;
					else if (type == OptionType.Shape)
						model.TimeShapes [i] = (CellShape)value;
					else if (type == OptionType.Animation)
						model.TimeAnimations [i] = (GlyphAnimationType)value;
				}
			}
			ShowModel ();
		}

		void view_SelectAllActivated (object sender, EventArgs args)
		{
			clock.SelectAllTimeElements ();
		}

		void view_DeselectAllActivated (object sender, EventArgs args)
		{
			clock.ClearAllSelections ();
		}

		void view_EnableColorFilterActivated (object sender, EventArgs args)
		{
			configuration_view.ResetColorFilter ();
		}

		void view_AutoDreamColorCompleted (object sender, AutoDreamColorCompletedArgs args)
		{
			// The view's array replaces the model's time colors as a whole.
			model.TimeColors = args.TimeColors;
			model.DateColor = args.DateColor;
			ShowModel ();
		}

		void view_SaveActivated (object sender, SaveActivatedArgs args)
		{
			var view = configuration_view;
			// The view is captured now, so the completion reaches the view that asked to save even
			// if the configuration view changes before the callback runs.
			SaveModel (() => view.OnSaveModelComplete (args.ExitAfterSave));
		}
	}
}
