/*
 * Runs the clock configuration screen. Three preview clocks (home screen, lock screen, daydream)
 * sit in a flipper, and the clock model id picks which one shows and which of three presenters
 * gets this fragment as its ConfigurationView. Buttons slide one of three panels in from the right
 * over the lower screen: the per-digit options pager, the clock option list or the daydream option
 * list. While a panel is in, the clock container is lifted, and at most one panel is tracked in
 * current_slide_in_group. User edits are not applied here but raised as events (option activated,
 * select or deselect all, save, auto colors), and the public view-interface methods carry results
 * back in. Auto colors come from a quarter-size copy of the static wallpaper, computed on a pool
 * thread and posted back to the UI thread.
 */
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Com.Pelvelia.Holocolorpicker;
using DreamClock;
using DreamClock.Adapters;
using DreamClock.Animations;
using DreamClock.Attributes;
using DreamClock.Data;
using DreamClock.Extensions;
using DreamClock.Local;
using DreamClock.Presenters;
using DreamClock.Util;
using DreamClock.Views;
using DreamClock.Widgets;
using Java.Lang;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Xamarin.InAppBilling;

namespace DreamClock.Fragments {
    /// <summary>
    /// Acts as its own seek bar listener; only OnProgressChanged does anything, and the tracking
    /// callbacks are empty.
    /// </summary>
    public class ConfiguratorFragment : Fragment, IDreamClockConfigView, IOptionsPagerAdapterView, SeekBar.IOnSeekBarChangeListener, ISaveAllClocksView {

        /// <summary>
        /// Option sets are assigned from outside through the public properties below. The lists and
        /// pager read whichever array is set at the moment their adapters are rebuilt.
        /// </summary>
        private ValueEditorAttribute[] global_options;
        private ValueEditorAttribute[] dream_options;
        private ValueEditorAttribute[] notification_options;
        private CellShape[] available_digit_shapes;
        private GlyphAnimationType[] available_animations;
        private IOptionTypeValueEditorAttribute[] digit_options;
        private IOptionTypeValueEditorAttribute[] date_options;

        public event EventHandler<DreamClockGlobalOptionActivatedArgs> DreamClockOptionActivated;
        public event EventHandler<DreamClockDigitOptionActivatedArgs> DreamClockDigitOptionActivated;
        public event EventHandler WallpaperActivated;
        public event EventHandler DeselectAllActivated;
		public event EventHandler SelectAllActivated;
		public event EventHandler SaveAllClocksActivated;
		/// <summary>
		/// Custom accessors. While no reset button exists, the handler is parked in
		/// enable_color_picker_handler, and a later add replaces an earlier one.
		/// SetColorPickerResetButton attaches it once a button arrives. Removing only detaches
		/// while a button is present.
		/// </summary>
		public event EventHandler EnableColorFilterActivated {
			add {
				if (reset_color_button != null) {
                    reset_color_button.Click += value;
                } else {
                    enable_color_picker_handler = value;
                }
			}

			remove {
                if (reset_color_button != null) {
                    reset_color_button.Click -= value;
                }
			}
		}
        public event EventHandler<AutoDreamColorCompletedArgs> AutoDreamColorCompleted;
        public event EventHandler<SaveActivatedArgs> SaveActivated;

        /// <summary>
        /// Names the clock being edited. Matching elsewhere is by lower-case substring:
        /// "lockscreen" or "daydream", with anything else meaning the home screen clock.
        /// </summary>
        private string clock_model_id;
        private DreamClockConfigurationPresenter homescreen_clock_presenter;
        private DreamClockConfigurationPresenter keyguard_clock_presenter;
        private DreamClockConfigurationPresenter daydream_clock_presenter;
        private DreamClock.Widgets.DreamClock homescreen_clock;
        private DreamClock.Widgets.DreamClock keyguard_clock;
        private DreamClock.Widgets.DreamClock daydream_clock;
        /// <summary>
        /// One of the three previews, kept in step with the presenter that has this fragment as its
        /// ConfigurationView.
        /// </summary>
        private DreamClock.Widgets.DreamClock currently_displayed_clock;
        private WallpaperManager wallpaper_manager;
        private ViewGroup root_view;
        private ViewGroup clock_container;
        private ViewPager options_pager;
        private ViewGroup options_container;
        /// <summary>
        /// The panel currently slid in, or null. The three visibility properties below compare
        /// against it, so at most one of them is true.
        /// </summary>
        private View current_slide_in_group;
        private ViewGroup dream_options_container;
        private Button reset_color_button;
        private Spinner spinner;
        private ViewFlipper clock_flipper;
        private int seek_bar_min;
        private int seek_bar_max;
        /// <summary>
        /// Extra distance added to the clock container's lift when a panel slides in, and taken
        /// back on dismissal.
        /// </summary>
        private int clock_container_y_offset;
        private IOptionTypeValueEditorAttribute[] current_options;
        private bool options_pager_visible {
            get {
                return current_slide_in_group == options_pager;
            }
        }
        private bool clock_options_visible {
            get {
                return current_slide_in_group == options_container;
            }
        }
        private bool dream_options_visible {
            get {
                return current_slide_in_group == dream_options_container;
            }
        }
        /// <summary>
        /// Set whenever the wallpaper is refreshed and cleared once colors are computed, so
        /// repeated auto-color presses reuse auto_dream_colors.
        /// </summary>
        private bool recompute_auto_dream_colors;
        private View style_options_button;
        private View clock_options_button;
        private View dream_options_button;
        private View dream_options_spacer_right;
        private View save_button;
		private Button save_and_add_button;
        private View help_button;
        private View style_options_button_text;
        private View clock_options_button_text;
        private View dream_options_button_text;
        private View auto_color_button_text;
        private View choose_wallpaper_button_text;
        private View save_button_text;
        private AbsListView dream_options_list;
        private AbsListView options_list;
        private ProgressOverlay progress_overlay;
        private IList<Color> auto_dream_colors;
        /// <summary>
        /// Handler parked by EnableColorFilterActivated until a reset button exists.
        /// </summary>
        private EventHandler enable_color_picker_handler;
        /// <summary>
        /// has_seen_help mirrors the persisted setting; is_showing_help tracks whether the button
        /// labels are currently expanded.
        /// </summary>
        private bool has_seen_help;
        private bool is_showing_help;

        public int SeekBarMax {
            get {
                return seek_bar_max;
            }
        }
        public int SeekBarMin {
            get {
                return seek_bar_min;
            }
        }
        public int SelectedShapePosition {
            get {
                return selected_shape_position;
            }

            set {
                selected_shape_position = value;
            }
        }
        public int SelectedAnimationPosition {
            get {
                return selected_animation_position;
            }

            set {
                selected_animation_position = value;
            }
        }

        public ValueEditorAttribute[] GlobalOptions {
            get {
                return global_options;
            }

            set {
                global_options = value;
            }
        }
        public ValueEditorAttribute[] DreamOptions {
            get {
                return dream_options;
            }

            set {
                dream_options = value;
            }
        }
        public ValueEditorAttribute[] NotificationOptions {
            get {
                return notification_options;
            }

            set {
                notification_options = value;
            }
        }
        public CellShape[] AvailableDigitShapes {
            get {
                return available_digit_shapes;
            }

            set {
                available_digit_shapes = value;
            }
        }
        public GlyphAnimationType[] AvailableAnimations {
            get {
                return available_animations;
            }

            set {
                available_animations = value;
            }
        }
        public IOptionTypeValueEditorAttribute[] CurrentOptions {
            get {
                return current_options;
            }
        }
        public IOptionTypeValueEditorAttribute[] DigitOptions {
            get {
                return digit_options;
            }

            set {
                digit_options = value;
            }
        }
        public IOptionTypeValueEditorAttribute[] DateOptions {
            get {
                return date_options;
            }

            set {
                date_options = value;
            }
        }

        /// <summary>
        /// -1 means nothing has been picked yet; EmojiPackPurchaseCompleted only reapplies a shape
        /// when the shape position is not -1.
        /// </summary>
        private int selected_animation_position = -1;
        private int selected_shape_position = -1;

        public ConfiguratorFragment() { }

        /// <summary>
        /// Returns early on the same id. Otherwise it only rebinds the presenters and leaves the
        /// flipper and button visibility alone, which SwitchClocks would also update.
        /// </summary>
        public void SetClockModelId(string id) {
            if (this.clock_model_id == id) {
                return;
            }
            this.clock_model_id = id;
            SetCurrentlyDisplayedClock(id);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            // A model id in the fragment arguments wins; without one the home screen clock is
            // edited.
            if (Arguments != null && Arguments.ContainsKey(MainActivity.FRAGMENT_ARG_MODEL_ID_KEY)) {
                clock_model_id = Arguments.GetString(MainActivity.FRAGMENT_ARG_MODEL_ID_KEY);
            } else {
                clock_model_id = DreamClockSettings.HOMESCREEN_CLOCK_MODEL_ID;
            }

            // The seek bar range is the pixel span between the small and large text size
            // dimensions; OnProgressChanged adds the minimum back to the progress.
            seek_bar_max = Resources.GetDimensionPixelSize(Resource.Dimension.large_text_size);
            seek_bar_min = Resources.GetDimensionPixelSize(Resource.Dimension.small_text_size);
            clock_container_y_offset = Resources.GetDimensionPixelSize(Resource.Dimension.clock_container_slide_offset);
            
            root_view = (ViewGroup) inflater.Inflate(DreamClock.Resource.Layout.configurator_layout_holo, null);
            clock_container = root_view.FindViewById<ViewGroup>(DreamClock.Resource.Id.clock_container);
            homescreen_clock = root_view.FindViewById<DreamClock.Widgets.DreamClock>(DreamClock.Resource.Id.homescreen_clock);
            keyguard_clock = root_view.FindViewById<DreamClock.Widgets.DreamClock>(DreamClock.Resource.Id.keyguard_clock);
            daydream_clock = root_view.FindViewById<DreamClock.Widgets.DreamClock>(DreamClock.Resource.Id.daydream_clock);
            clock_flipper = root_view.FindViewById<ViewFlipper>(Resource.Id.clock_flipper);

            has_seen_help = DreamApplication.Instance.ClockSettings.HasSeenHelp;
            style_options_button_text = root_view.FindViewById<View>(Resource.Id.style_options_button_text);
            clock_options_button_text = root_view.FindViewById<View>(Resource.Id.clock_options_button_text);
            dream_options_button_text = root_view.FindViewById<View>(Resource.Id.dream_options_button_text);
            auto_color_button_text = root_view.FindViewById<View>(Resource.Id.auto_color_button_text);
            choose_wallpaper_button_text = root_view.FindViewById<View>(Resource.Id.choose_wallpaper_button_text);
            save_button_text = root_view.FindViewById<View>(Resource.Id.save_button_text);
            help_button = root_view.FindViewById<View>(Resource.Id.help_button);
            // Help labels start expanded. When help was already seen, they are collapsed by
            // zeroing their heights, and the help button is dimmed to 40% opacity.
            is_showing_help = true;
            if (has_seen_help) {
                this.is_showing_help = false;
                help_button.Alpha = .4f;
                style_options_button_text.LayoutParameters.Height = 0;
                clock_options_button_text.LayoutParameters.Height = 0;
                if (clock_model_id == DreamClockSettings.DAYDREAM_CLOCK_MODEL_ID) {
                    dream_options_button_text.LayoutParameters.Height = 0;
                }
                auto_color_button_text.LayoutParameters.Height = 0;
                choose_wallpaper_button_text.LayoutParameters.Height = 0;
                save_button_text.LayoutParameters.Height = 0;
            }
            // Toggling help persists the seen flag and animates each label to the new state. The
            // daydream label is animated only while its button is visible.
            help_button.Click += (sender, e) => {
                has_seen_help = true;
                DreamApplication.Instance.ClockSettings.HasSeenHelp = true;
                is_showing_help = !is_showing_help;
                style_options_button_text.StartAnimation(new ShowHideAnimation(style_options_button_text, is_showing_help, false));
                clock_options_button_text.StartAnimation(new ShowHideAnimation(clock_options_button_text, is_showing_help, false));
                if (dream_options_button.Visibility == ViewStates.Visible) {
                    dream_options_button_text.StartAnimation(new ShowHideAnimation(dream_options_button_text, is_showing_help, false));
                }
                auto_color_button_text.StartAnimation(new ShowHideAnimation(auto_color_button_text, is_showing_help, false));
                choose_wallpaper_button_text.StartAnimation(new ShowHideAnimation(choose_wallpaper_button_text, is_showing_help, false));
                save_button_text.StartAnimation(new ShowHideAnimation(save_button_text, is_showing_help, false));

                help_button.Animate().Alpha(is_showing_help ? 1f : .4f);
            };

            // The presenters must exist before SetCurrentlyDisplayedClock runs at the end of this
            // method, because it assigns their ConfigurationView.
            CreateClockPresenters();

            // The three panels are inflated with root_view supplying layout parameters but are not
            // attached; ShowSlideInGroup adds each one on its first show. Both list cards share
            // one layout and differ only in subheader text.
            options_pager = inflater.Inflate(DreamClock.Resource.Layout.view_pager_fixed_height, root_view, false).JavaCast<ViewPager>();
            options_pager.Adapter = new OptionsPagerAdapter(this);
            options_container = inflater.Inflate(Resource.Layout.options_card_layout, root_view, false).JavaCast<ViewGroup>();
            options_container.FindViewById<TextView>(Resource.Id.subheader).Text = Resources.GetString(Resource.String.header_options);
            dream_options_container = inflater.Inflate(Resource.Layout.options_card_layout, root_view, false).JavaCast<ViewGroup>();
            dream_options_container.FindViewById<TextView>(Resource.Id.subheader).Text = Resources.GetString(Resource.String.header_dream_options);

            style_options_button = root_view.FindViewById<View>(Resource.Id.style_options_button);
            // Works as a toggle. With time elements selected on the shown clock and the pager
            // open, it asks to deselect all; in every other case it asks to select all.
            style_options_button.Click += (sender, e) => {
                if (currently_displayed_clock.HasSelectedTimeElements && options_pager_visible) {
                    if (DeselectAllActivated != null) {
                        DeselectAllActivated(this, e);
                    }
                } else if (SelectAllActivated != null) {
                    SelectAllActivated(this, e);
                }
            };
            clock_options_button = root_view.FindViewById<View>(Resource.Id.clock_options_button);
            clock_options_button.Click += (sender, e) => {
                ShowClockOptions(!clock_options_visible);
            };
            dream_options_spacer_right = root_view.FindViewById<View>(Resource.Id.dream_options_spacer_right);
            dream_options_button = root_view.FindViewById<View>(Resource.Id.dream_options_button);
            dream_options_button.Click += (sender, e) => {
                ShowDreamOptions(!dream_options_visible);
            };
            // The daydream options button, its spacer and its label are shown only for the
            // daydream clock.
            if (clock_model_id == DreamClockSettings.DAYDREAM_CLOCK_MODEL_ID) {
                dream_options_button.Visibility = ViewStates.Visible;
                dream_options_spacer_right.Visibility = ViewStates.Visible;
                dream_options_button_text.Visibility = ViewStates.Visible;
            } else {
                dream_options_button.Visibility = ViewStates.Gone;
                dream_options_spacer_right.Visibility = ViewStates.Gone;
                dream_options_button_text.Visibility = ViewStates.Gone;
            }
            
            var choose_background = root_view.FindViewById<View>(Resource.Id.choose_background_button);
            // In widget configuration mode the background chooser is removed. Its label is made
            // invisible rather than gone, so it keeps its space.
            if (((MainActivity) Activity).IsWidgetConfigurator) {
                choose_background.Visibility = ViewStates.Gone;
                choose_wallpaper_button_text.Visibility = ViewStates.Invisible;
            } else {
                choose_background.Click += (sender, e) => {
                    StartActivity(Intent.CreateChooser(new Intent(Intent.ActionSetWallpaper), Resources.GetString(Resource.String.choose_background_app_chooser_dialog_header)));
                };
            }
            
            var auto_compute_colors = root_view.FindViewById<View>(Resource.Id.compute_auto_clock_colors);
            auto_compute_colors.Click += (sender, e) => {
                ComputeAutoDreamColors(root_view);
            };

            options_list = options_container.FindViewById<AbsListView>(Resource.Id.options_list);
            options_list.ItemClick += options_list_ItemClick;
            dream_options_list = dream_options_container.FindViewById<AbsListView>(Resource.Id.options_list);
            dream_options_list.ItemClick += options_list_ItemClick;

            save_button = root_view.FindViewById<View>(Resource.Id.save_button);
            save_and_add_button = root_view.FindViewById<Button>(Resource.Id.save_and_add);
            // Captured once here: in widget configuration mode, a save asks the activity to exit
            // afterwards.
            var shouldExit = ((MainActivity)Activity).IsWidgetConfigurator;
            // The save-and-add button may be absent from the layout. In widget mode its label
            // reads plain save; otherwise it reads save and add another.
            if (save_and_add_button != null) {
                save_and_add_button.Click += (sender, e) => {
                    OnSaveAllActivated();
                };
                var saveText = ((MainActivity) Activity).IsWidgetConfigurator ? Resource.String.save : Resource.String.save_and_add_another;
                save_and_add_button.Text = Resources.GetString(saveText);
            }
            save_button.Click += (sender, e) => {
                OnSaveActivated(shouldExit);
            };

            // The header name indexes clock_names in the order 0 home, 1 lock screen, 2 daydream,
            // the same order the flipper and spinner use.
            var clock_card_header = root_view.FindViewById<TextView>(Resource.Id.subheader_clock);
            var names = Resources.GetStringArray(Resource.Array.clock_names);
            var name = names[0];
            if (clock_model_id != null) {
                if (clock_model_id.ToLower().Contains("daydream")) {
                    name = names[2];
                } else if (clock_model_id.ToLower().Contains("lockscreen")) {
                    name = names[1];
                }
            }
            clock_card_header.Text = name;

            spinner = root_view.FindViewById<Spinner>(Resource.Id.subheader_clock_spinner);
            var clock_spinner_adapter = new ClockSpinnerAdapter(DreamApplication.Instance, Resource.Layout.subheader_spinner_item, Resources.GetStringArray(Resource.Array.clock_names));
            // Spinner positions map to model ids through DreamClockUtil; SwitchClocks ignores a
            // position whose id is already current.
            spinner.ItemSelected += delegate (object sender, AdapterView.ItemSelectedEventArgs e) {
                var modelId = DreamClockUtil.GetModelIdForSpinnerItemAtPosition(e.Position);
                SwitchClocks(modelId);
            };
            spinner.Adapter = clock_spinner_adapter;

            var view_switcher = root_view.FindViewById<ViewSwitcher>(Resource.Id.subheader_view_switcher);
            // Child 1 in widget configuration mode, 0 otherwise, choosing which header variant is
            // displayed.
            view_switcher.DisplayedChild = ((MainActivity) Activity).IsWidgetConfigurator ? 1 : 0;

            // Binds the fragment to the presenter of the chosen clock before the view is returned.
            SetCurrentlyDisplayedClock(this.clock_model_id);
            return root_view;
        }

        /// <summary>
        /// Makes clockModelId the edited clock. It rebinds the presenters, shows or hides the
        /// daydream button group, flips the preview and rebuilds whichever panel is open so it
        /// reflects the new clock. forceSwitch reruns all of it for an unchanged id, as OnResume
        /// does.
        /// </summary>
        private void SwitchClocks(string clockModelId, bool forceSwitch = false) {
            if (clock_model_id == clockModelId && !forceSwitch) {
                return;
            }
            clock_model_id = clockModelId;
            SetCurrentlyDisplayedClock(clockModelId);

            dream_options_button.Visibility = clock_model_id == DreamClockSettings.DAYDREAM_CLOCK_MODEL_ID ? ViewStates.Visible : ViewStates.Gone;
            dream_options_button_text.Visibility = dream_options_button.Visibility;
            // Copying the style label's height keeps the daydream label collapsed or expanded in
            // step with the help state.
            dream_options_button_text.LayoutParameters.Height = style_options_button_text.LayoutParameters.Height;
            dream_options_spacer_right.Visibility = dream_options_button.Visibility;
            if (style_options_button_text.Visibility == ViewStates.Visible) {
                dream_options_button_text.Visibility = dream_options_button.Visibility;
            }

            // Example: an id containing "daydream" gives child 2. The flipper is only set when its
            // child differs.
            var position = GetDisplayedChildForClockModelId(clockModelId);
            if (clock_flipper.DisplayedChild != position) {
                clock_flipper.DisplayedChild = position;
            }

            if (clock_options_visible) {
                options_list.Adapter = new OptionsAdapter(global_options, Activity, Resource.Layout.option_card_list_item);
            }
            if (dream_options_visible) {
                dream_options_list.Adapter = new OptionsAdapter(dream_options, Activity, Resource.Layout.option_card_list_item);
            }
            // The pager gets a fresh adapter, and select all is raised again so there are elements
            // to edit on the new clock.
            if (options_pager_visible) {
                options_pager.Adapter = new OptionsPagerAdapter(this);
                SelectAllActivated(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Maps by case-insensitive substring: "lockscreen" gives 1, "daydream" gives 2, anything
        /// else gives 0. Lockscreen is tested first here, the reverse of the header code, which
        /// matters only for an id containing both.
        /// </summary>
        private int GetDisplayedChildForClockModelId(string clockModelId) {
            var lower_case_name = clockModelId.ToLower();
            if (lower_case_name.Contains("lockscreen")) {
                return 1;
            }
            if (lower_case_name.Contains("daydream")) {
                return 2;
            }
            return 0;
        }

        /// <summary>
        /// Raises SaveActivated carrying the current model id and the exit flag; nothing happens
        /// without a subscriber.
        /// </summary>
        void OnSaveActivated(bool exitAfterSave) {
            var handler = SaveActivated;
            if (handler != null) {
                var args = new SaveActivatedArgs();
                args.ExitAfterSave = exitAfterSave;
                args.ClockModelId = clock_model_id;
                handler(this, args);
            }
		}

		void OnSaveAllActivated() {
			if (SaveAllClocksActivated != null) {
				SaveAllClocksActivated (this, EventArgs.Empty);
			}
		}

        /// <summary>
        /// Turned off in OnPause and on in OnResume, so the SelfUpdate flag of all three previews
        /// is true only while the fragment is resumed.
        /// </summary>
        private void SetClocksSelfUpdate(bool update) {
            homescreen_clock.SelfUpdate = update;
            keyguard_clock.SelfUpdate = update;
            daydream_clock.SelfUpdate = update;
        }

        /// <summary>
        /// Presenters are created in OnCreateView, so disposing them here pairs with that creation.
        /// </summary>
        public override void OnDestroyView() {
            keyguard_clock_presenter.Dispose();
            homescreen_clock_presenter.Dispose();
            daydream_clock_presenter.Dispose();
            base.OnDestroyView();
        }

        public override void OnPause() {
            base.OnPause();

            SetClocksSelfUpdate(false);
        }
        public override void OnResume() {
            base.OnResume();

            // The forced switch rebinds and refreshes the panels even though the id is unchanged.
            // The spinner is then synced using the same 0, 1, 2 position order.
            SwitchClocks(clock_model_id, true);
            if (!((MainActivity)Activity).IsWidgetConfigurator) {
                var position = 0;
                if (clock_model_id.ToLower().Contains("lockscreen")) {
                    position = 1;
                } else if (clock_model_id.ToLower().Contains("daydream")) {
                    position = 2;
                }
                if (position != spinner.SelectedItemPosition)
                    spinner.SetSelection(position);
            }
            RefreshWallpaper();
            SetClocksSelfUpdate(true);
        }

        /// <summary>
        /// Each presenter gets its own preview widget, the shared settings and its model id. Only
        /// the home screen one receives the fragment in its constructor, and its ConfigurationView
        /// is cleared straight away. That leaves SetCurrentlyDisplayedClock to attach the view. The
        /// controller is given the fragment and all three presenters and is not kept in a field.
        /// </summary>
        private void CreateClockPresenters() {
            homescreen_clock_presenter = new DreamClockConfigurationPresenter(this, homescreen_clock, DreamApplication.Instance.ClockSettings, DreamClockSettings.HOMESCREEN_CLOCK_MODEL_ID);
            homescreen_clock_presenter.ConfigurationView = null;
            keyguard_clock_presenter = new DreamClockConfigurationPresenter(null, keyguard_clock, DreamApplication.Instance.ClockSettings, DreamClockSettings.KEYGUARD_CLOCK_MODEL_ID);
            daydream_clock_presenter = new DreamClockConfigurationPresenter(null, daydream_clock, DreamApplication.Instance.ClockSettings, DreamClockSettings.DAYDREAM_CLOCK_MODEL_ID);
            new DreamClockPresenterController(this, new[] { homescreen_clock_presenter, keyguard_clock_presenter, daydream_clock_presenter });
        }

        /// <summary>
        /// Detaches all three presenters first, so exactly one ends up with this fragment as its
        /// ConfigurationView. The choice reads the clock_model_id field rather than clockId, so
        /// callers assign the field beforehand.
        /// </summary>
        private void SetCurrentlyDisplayedClock(string clockId) {
            homescreen_clock_presenter.ConfigurationView = null;
            keyguard_clock_presenter.ConfigurationView = null;
            daydream_clock_presenter.ConfigurationView = null;
            if (clock_model_id.ToLower().Contains("lockscreen")) {
                currently_displayed_clock = keyguard_clock;
                keyguard_clock_presenter.ConfigurationView = this;
            } else if (clock_model_id.ToLower().Contains("daydream")) {
                currently_displayed_clock = daydream_clock;
                daydream_clock_presenter.ConfigurationView = this;
            } else {
                currently_displayed_clock = homescreen_clock;
                homescreen_clock_presenter.ConfigurationView = this;
            }
        }

        /// <summary>
        /// WallpaperInfo is null for a static wallpaper, and its drawable becomes the background. A
        /// live wallpaper cannot be drawn here, so the background is cleared and a toast explains
        /// why. In both cases the auto colors are marked stale.
        /// </summary>
        private void RefreshWallpaper() {
            wallpaper_manager = wallpaper_manager ?? WallpaperManager.GetInstance(Activity);
            if (wallpaper_manager.WallpaperInfo == null) {
                recompute_auto_dream_colors = true;
                root_view.SetBackgroundDrawable(wallpaper_manager.FastDrawable);
            } else {
                // live wallpaper
                recompute_auto_dream_colors = true;
                root_view.SetBackgroundDrawable(null);
                Toast.MakeText(Activity, Resource.String.cannot_display_live_wallpaper, ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// Asking for the state already shown returns at once. If another panel is open, it is
        /// swapped without moving the clock container; otherwise this panel slides in or out and
        /// the container moves with it. The list adapter is rebuilt on both show and hide.
        /// </summary>
        private void ShowClockOptions(bool show) {
            if (show && clock_options_visible) {
                return;
            }
            if (!show && !clock_options_visible) {
                return;
            }

            if (show && current_slide_in_group != null && current_slide_in_group != options_container) {
                ReplaceSlideInGroup(options_container);
            } else if (show) {
                ShowSlideInGroup(options_container, true);
            } else {
                DismissSlideInGroup(options_container, true);
            }

            options_list.Adapter = new OptionsAdapter(global_options, Activity, Resource.Layout.option_card_list_item);
        }
        /// <summary>
        /// Same show, replace or dismiss choice as ShowClockOptions, applied to the daydream option
        /// list.
        /// </summary>
        private void ShowDreamOptions(bool show) {
            if (show && dream_options_visible) {
                return;
            }
            if (!show && !dream_options_visible) {
                return;
            }

            if (show && current_slide_in_group != null && current_slide_in_group != dream_options_container) {
                ReplaceSlideInGroup(dream_options_container);
            } else if (show) {
                ShowSlideInGroup(dream_options_container, true);
            } else {
                DismissSlideInGroup(dream_options_container, true);
            }

            dream_options_list.Adapter = new OptionsAdapter(dream_options, Activity, Resource.Layout.option_card_list_item);
        }

        /// <summary>
        /// Same show, replace or dismiss choice for the options pager, without rebuilding its
        /// adapter.
        /// </summary>
        private void SetOptionsPagerVisible(bool visible) {
            if (visible && options_pager_visible) {
                return;
            }
            if (!visible && !options_pager_visible) {
                return;
            }

            if (visible && current_slide_in_group != null && current_slide_in_group != options_pager) {
                ReplaceSlideInGroup(options_pager);
            } else if (visible) {
                ShowSlideInGroup(options_pager, true);
            } else {
                DismissSlideInGroup(options_pager, true);
            }
        }

        /// <summary>
        /// Both calls pass false, leaving the clock container where it is, since it is already
        /// lifted for the outgoing panel.
        /// </summary>
        private void ReplaceSlideInGroup(View withGroup) {
            DismissSlideInGroup(current_slide_in_group, false);
            ShowSlideInGroup(withGroup, false);
        }

        /// <summary>
        /// Cancels any running slide first, so a quick toggle does not leave the panel stuck
        /// halfway.
        /// </summary>
        private void ShowSlideInGroup(View group, bool moveClockContainer) {
            group.Animate().Cancel();

            // top_y is where the panel's top edge will sit. The container is lifted by how far its
            // bottom reaches past that point, plus clock_container_y_offset. Example: root height
            // 1000 and padding 300 give top_y 700; a container bottom of 800 gives a delta of 100,
            // and with an offset of 20 it moves up 120. There is no lift when the delta is zero or
            // less. Bottom ignores translation, so DismissSlideInGroup computes the same delta to
            // move it back.
            var top_y = root_view.Height - Resources.GetDimensionPixelSize(Resource.Dimension.top_card_padding);
            var operation_y_delta = clock_container.Bottom - top_y;

            current_slide_in_group = group;
            // A panel is attached only on its first show, parked one root width to the right.
            // Sliding it left by that width lands it at zero.
            if (group.Parent == null) {
                root_view.AddView(group);
                var lp = (ViewGroup.MarginLayoutParams) group.LayoutParameters;
                lp.TopMargin = top_y;
                group.TranslationX = root_view.Width;
            }
            
            group.Animate().Alpha(1).TranslationXBy(-root_view.Width).SetDuration(500);

            if (moveClockContainer && operation_y_delta > 0) {
                clock_container.Animate().TranslationYBy(-(operation_y_delta + clock_container_y_offset)).SetStartDelay(0);
            }

            // Marks the matching button as active; DismissSlideInGroup clears all three.
            if (group == options_pager) {
                style_options_button.Activated = true;
            } else if (group == options_container) {
                clock_options_button.Activated = true;
            } else if (group == dream_options_container) {
                dream_options_button.Activated = true;
            }
        }
        /// <summary>
        /// Clears every button's active state and the current panel, and raises
        /// DeselectAllActivated when the pager was the one showing. The panel then fades and slides
        /// out to the left.
        /// </summary>
        private void DismissSlideInGroup(View group, bool resetClockContainer) {
            style_options_button.Activated = false;
            dream_options_button.Activated = false;
            clock_options_button.Activated = false;

            var pager_was_visible = options_pager_visible;
            current_slide_in_group = null;

            if (pager_was_visible) {
                if (DeselectAllActivated != null) {
                    DeselectAllActivated(this, EventArgs.Empty);
                }
            }

            var top_y = root_view.Height - Resources.GetDimensionPixelSize(Resource.Dimension.top_card_padding);
            var operation_y_delta = clock_container.Bottom - top_y;
            // Lowers the container by the amount ShowSlideInGroup raised it, after a 300 ms delay
            // so the panel leaves first.
            if (resetClockContainer && operation_y_delta > 0) {
                clock_container.Animate().TranslationYBy(operation_y_delta + clock_container_y_offset).SetStartDelay(300);
            }
            // Once off to the left, the panel is moved back to the right edge, so the next show
            // slides it in from the right again.
            group.Animate().Alpha(0).TranslationXBy(-root_view.Width).WithEndAction(new ActionRunnable(() => {
                group.TranslationX = root_view.Width;
            }));
        }

        /// <summary>
        /// Shows a progress overlay on the window decor view only when the colors must be
        /// recomputed; cached colors skip straight to choosing.
        /// </summary>
        private void ComputeAutoDreamColors(View rootView) {
            if (recompute_auto_dream_colors) {
                progress_overlay = progress_overlay ?? new ProgressOverlay(this, DreamClock.Resource.Layout.progress_overlay);
                progress_overlay.RootView.Alpha = 0;
                Activity.Window.DecorView.JavaCast<ViewGroup>().AddView(progress_overlay.RootView);
                progress_overlay.RootView.Animate().Alpha(1);
            }

            // Runs on a pool thread. The wallpaper bitmap is scaled to a quarter in each dimension
            // before colors are extracted, e.g. 1080x1920 becomes 270x480. Progress reported
            // between 0 and 1 is posted to the UI thread as a percentage, so 0.5 shows 50.
            ThreadPool.QueueUserWorkItem(state => {
                if (recompute_auto_dream_colors) {
                    var original_bitmap = ((BitmapDrawable) wallpaper_manager.Drawable).Bitmap;
                    var bitmap = Bitmap.CreateScaledBitmap(original_bitmap, original_bitmap.Width / 4, original_bitmap.Height / 4, false);

                    auto_dream_colors = DreamClockUtil.GetAutoDreamColors(bitmap, 4, progress => {
                        rootView.Post(() => {
                            progress_overlay.ProgressBar.Progress = (int) (progress * 100);
                        });
                    });

                    original_bitmap.Dispose();
                    bitmap.Dispose();
                    recompute_auto_dream_colors = false;
                }
                // Back on the UI thread. A null Activity means the fragment was detached
                // meanwhile, so nothing else is touched.
                rootView.Post(() => {
                    if (Activity == null) {
                        return;
                    }
                    if (auto_dream_colors != null && auto_dream_colors.Count > 0) {
                        // Each of the eight time colors and the single date color is drawn at
                        // random from the palette, with repeats allowed. A one-color palette gives
                        // all nine the same value.
                        var shuffledTimeColors = new int[8];
                        var shuffledDateColors = 0;
                        var rand = new Random();
                        for (int i = 0; i < 8; i++) {
                            shuffledTimeColors[i] = (int) auto_dream_colors[rand.Next(0, auto_dream_colors.Count)];
                        }
                        shuffledDateColors = (int) auto_dream_colors[rand.Next(0, auto_dream_colors.Count)];

                        if (AutoDreamColorCompleted != null) {
                            AutoDreamColorCompleted(this, new AutoDreamColorCompletedArgs() { TimeColors = shuffledTimeColors, DateColor = shuffledDateColors });
                        }
                    } else {
                        Toast.MakeText(Activity, Resource.String.could_not_determine_wallpaper_colors, ToastLength.Long).Show();
                    }
                    // The overlay fades out and is removed from the decor view once hidden.
                    if (progress_overlay != null) {
                        progress_overlay.RootView.Animate().Alpha(0).WithEndAction(new ActionRunnable(() => {
                            Activity.Window.DecorView.JavaCast<ViewGroup>().RemoveView(progress_overlay.RootView);
                        }));
                    }
                });
            });
        }

        /// <summary>
        /// Shared by both option lists. The array comes from whichever list panel is visible, and
        /// args.Position indexes into it.
        /// </summary>
        private void options_list_ItemClick(object sender, AdapterView.ItemClickEventArgs args) {
            ValueEditorAttribute[] options = null;
            var list_view = (AbsListView) sender;
            if (dream_options_visible) {
                options = dream_options;
            } else if (clock_options_visible) {
                options = global_options;
            }

            // A disabled entry whose element name contains the marker tested here opens a dialog
            // pointing to a store page, instead of activating the option.
            if (!args.View.Enabled && options[args.Position].AssociatedElementName.ToLower().Contains("dashclock")) {
                var adb = new AlertDialog.Builder(Activity);
                adb.SetTitle(Resource.String.header_dash_clock);
                adb.SetMessage(Resource.String.header_dash_clock_subtext);
                adb.SetNegativeButton(Resource.String.cancel, (o, e) => { });
                adb.SetPositiveButton(Resource.String.play_store, (o, e) => {
                    var intent = new Intent(Intent.ActionView);
                    intent.SetData(Android.Net.Uri.Parse("http://play.google.com/store/apps/details?id=net.nurik.roman.dashclock"));
                    StartActivity(intent);
                });
                adb.Create().Show();
            } else {
                // After the event is raised, the list adapter is rebuilt so the item shows the
                // option's new state.
                if (DreamClockOptionActivated != null) {
                    DreamClockOptionActivated(this, new DreamClockGlobalOptionActivatedArgs() { ValueEditor = options[args.Position] });
                }

                if (dream_options_visible) {
                    list_view.Adapter = new OptionsAdapter(dream_options, Activity, Resource.Layout.option_card_list_item);
                } else if (clock_options_visible) {
                    list_view.Adapter = new OptionsAdapter(global_options, Activity, Resource.Layout.option_card_list_item);
                }
            }
        }

        /// <summary>
        /// Writes the value into the option at the pager's current page of current_options, then
        /// raises the event. Without a subscriber the value is not stored at all.
        /// </summary>
        private void OnTimeOptionChanged(object value) {
            var handler = DreamClockDigitOptionActivated;
            if (handler != null) {
                var option = current_options[options_pager.CurrentItem];
                option.Value = value;
                handler(this, new DreamClockDigitOptionActivatedArgs { ValueEditor = option });
            }
        }

        /// <summary>
        /// current_options is null while the pager is hidden and holds the digit option set while
        /// shown. ShowDateOptionHeader does the same with the date set.
        /// </summary>
        public void ShowTimeOptionHeader(bool show) {
            current_options = show ? DigitOptions : null;
            SetOptionsPagerVisible(show);
        }

        public void ShowDateOptionHeader(bool show) {
            current_options = show ? DateOptions : null;
            SetOptionsPagerVisible(show);
        }

        /// <summary>
        /// Shows or hides the wallpaper by fading the whole root view; showing also refreshes the
        /// background first.
        /// </summary>
        public void SetShowWallpaper(bool show) {
            if (show) {
                RefreshWallpaper();
                root_view.Animate().Alpha(1);
            } else {
                root_view.Animate().Alpha(0);
            }
        }

        /// <summary>
        /// This and the next three setters forward initial values to the current pager adapter,
        /// which must be an OptionsPagerAdapter.
        /// </summary>
        public void SetInitialColorPickerColor(int color) {
            ((OptionsPagerAdapter) options_pager.Adapter).SetColorPickerColor(color);
        }

        public void SetInitialSize(int size) {
            ((OptionsPagerAdapter) options_pager.Adapter).SetInitialSize(size);
        }

        public void SetInitialShape(CellShape shape) {
            ((OptionsPagerAdapter) options_pager.Adapter).SetInitialShape(shape);
        }

        public void SetInitialAnimation(int animation) {
            ((OptionsPagerAdapter) options_pager.Adapter).SetInitialAnimation((GlyphAnimationType) animation);
        }
        /// <summary>
        /// Sets the picker to white and sends that color through the same path a user pick takes.
        /// </summary>
        public void ResetColorFilter() {
			var adapter = (OptionsPagerAdapter) options_pager.Adapter;
            adapter.SetColorPickerColor(Color.White.ToArgb());
            OnTimeOptionChanged(adapter.CurrentColorPickerColor);
        }
        public void ShowNotificationSettingsWarning() {
        }

        /// <summary>
        /// The positive button starts the purchase; the negative button does nothing.
        /// </summary>
        public void ShowEmojiPackUpsell() {
			new AlertDialog.Builder(Activity, AlertDialog.ThemeHoloLight).SetTitle(Resource.String.emoji_upsell_title).SetMessage(Resource.String.emoji_upsell).SetNegativeButton(Resource.String.not_right_now, CancelEmojiUpsell).SetPositiveButton(Resource.String.take_me_away, PurchaseEmojiPack).Show();
        }

        /// <summary>
        /// Buys the first entry of the activity's product list; a missing or empty list shows an
        /// error toast instead. Returns quietly if the host is not a MainActivity.
        /// </summary>
        private void PurchaseEmojiPack(object sender, DialogClickEventArgs args) {
            var activity = Activity as MainActivity;
            if (activity == null) return;

            if (activity.IapProducts != null && activity.IapProducts.Count > 0) {
                activity.BillingServiceConn.BillingHandler.BuyProduct(activity.IapProducts[0]);
            } else {
                Toast.MakeText(Activity, Resource.String.error_emojipack_details, ToastLength.Short).Show();
            }
        }
        private void CancelEmojiUpsell(object sender, DialogClickEventArgs args) {
        }

        /// <summary>
        /// Calls the activity through View.Post, so the call runs on the UI thread.
        /// </summary>
        public void OnSaveModelComplete(bool exit) {
            View.Post(() => ((MainActivity) Activity).SaveModelComplete(exit));
        }

        /// <summary>
        /// Re-sends the shape picked before the purchase so it now applies, then refreshes the
        /// shape list. Skipped when no shape was picked or the pager has no OptionsPagerAdapter.
        /// </summary>
        public void EmojiPackPurchaseCompleted() {
            if (options_pager != null && options_pager.Adapter is OptionsPagerAdapter && selected_shape_position > -1) {
                OnTimeOptionChanged(AvailableDigitShapes[selected_shape_position]);
                if (((OptionsPagerAdapter) options_pager.Adapter).DigitShapeOptionsAdapter != null) {
                    ((OptionsPagerAdapter) options_pager.Adapter).DigitShapeOptionsAdapter.NotifyDataSetChanged();
                }
            }
        }

        /// <summary>
        /// The page's option type decides whether the clicked position indexes the animations or
        /// the digit shapes. The position is remembered, the list is redrawn to show the selection,
        /// and the value is sent. Any other type sends null.
        /// </summary>
        public void DigitOptionItemClicked(object sender, AdapterView.ItemClickEventArgs args) {
            var option = DigitOptions[options_pager.CurrentItem];
            object value = null;
            if (option.Type == OptionType.Animation) {
                value = AvailableAnimations[args.Position];
                selected_animation_position = args.Position;
            } else if (option.Type == OptionType.Shape) {
                value = AvailableDigitShapes[args.Position];
                selected_shape_position = args.Position;
            }
            ((BaseAdapter) ((AbsListView) sender).Adapter).NotifyDataSetChanged();
            OnTimeOptionChanged(value);
        }

        /// <summary>
        /// P0 carries the picked color.
        /// </summary>
        public void ColorPickerColorChanged(object sender, ColorPicker.ColorChangedEventArgs args) {
            OnTimeOptionChanged(args.P0);
        }
        /// <summary>
        /// Attaching a button subscribes the parked handler to it through the event's add accessor.
        /// Passing null unsubscribes it from the old button before the field is cleared. This order
        /// matters because remove does nothing once the field is null.
        /// </summary>
        public void SetColorPickerResetButton(Button button) {
            if (button != null) {
                this.reset_color_button = button;
                EnableColorFilterActivated += enable_color_picker_handler;
            } else {
                EnableColorFilterActivated -= enable_color_picker_handler;
                this.reset_color_button = button;
            }
        }


        public void OnSaveAllComplete() {
            OnSaveModelComplete(true);
        }

        /// <summary>
        /// Ignores programmatic changes. Progress is an offset from the minimum: with a 20 px
        /// minimum, progress 10 sends 30.
        /// </summary>
        public void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser) {
            if (!fromUser) {
                return;
            }

            OnTimeOptionChanged(progress + seek_bar_min);
        }

        public void OnStartTrackingTouch(SeekBar seekBar) { }
        public void OnStopTrackingTouch(SeekBar seekBar) { }
        
        /// <summary>
        /// Holds the progress overlay view and its bar. The view is inflated without a parent so it
        /// can be added to the window decor view.
        /// </summary>
        private class ProgressOverlay {
            public ViewGroup RootView;
            public ProgressBar ProgressBar;

            public ProgressOverlay(ConfiguratorFragment fragment, int layoutRes) {
                this.RootView = (ViewGroup) fragment.Activity.LayoutInflater.Inflate(layoutRes, null, false);
                this.ProgressBar = RootView.FindViewById<ProgressBar>(Resource.Id.progress_bar);
            }
        }
    }
}
