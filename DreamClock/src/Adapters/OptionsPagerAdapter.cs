/*
 * Builds the swipeable pages of the digit options editor. Each page is an animation grid, a colour
 * picker with opacity and saturation/value bars, a shape grid, or a size seek bar, chosen by the
 * option type at that position. Callers push starting values through the Set methods. Each value
 * is kept in a field and also applied to the live widget if its page currently exists, so pages
 * created later still start from it. Clicks, colour changes and seek bar changes go to the
 * IOptionsPagerAdapterView. Handlers are attached when a page is instantiated and detached in
 * DestroyItem.
 */
using System;
using System.Linq;
using Android.Graphics;
using Android.Content;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Com.Pelvelia.Holocolorpicker;
using DreamClock.Data;
using DreamClock.Views;
using DreamClock.Util;
using Java.Lang;

namespace DreamClock.Adapters
{	
	public class OptionsPagerAdapter : PagerAdapter
	{	
		IOptionsPagerAdapterView adapter_view;
		/// <summary>
		/// These widget fields hold the most recently created page of each kind and are null before
		/// that page is first instantiated. DestroyItem clears only the two grid references.
		/// </summary>
		ColorPicker picker;
		SVBar sv_bar;
		OpacityBar opacity_bar;
		ViewGroup picker_container;
		SeekBar seekbar;
		GridView shape_grid;
		GridView animation_grid;
		int color_picker_color;
		int initial_size;
		CellShape initial_shape;
		GlyphAnimationType initial_animation;

		public DigitShapeOptionsAdapter DigitShapeOptionsAdapter { get; private set; }

		/// <summary>
		/// Transparent is returned until the colour page has been created at least once.
		/// </summary>
		public int CurrentColorPickerColor { get { return picker != null ? picker.Color : (int)Color.Transparent; } }

		public OptionsPagerAdapter(IOptionsPagerAdapterView adapterView)
		{
			adapter_view = adapterView;
		}

		public override int Count
		{
			get { return adapter_view.DigitOptions.Count(); }
		}
					
		public void SetColorPickerColor(int color)
		{
			color_picker_color = color;
			if (picker != null) {
				// The handler is detached while the colour is assigned, so any ColorChanged raised
				// by this programmatic change does not reach the adapter view, then attached
				// again.
				picker.ColorChanged -= adapter_view.ColorPickerColorChanged;
				picker.Color = color;
				picker.ColorChanged += adapter_view.ColorPickerColorChanged;
			}
			
		}

		public void SetInitialSize(int size)
		{
			initial_size = size;
			if (seekbar != null) {
				seekbar.Progress = size;
			}
		}

		public void SetInitialShape(CellShape shape)
		{	
			// Clearing the selected position makes DigitShapeOptionsAdapter mark the cell matching
			// the new initial shape instead of a previous user pick.
			adapter_view.SelectedShapePosition = -1;
			
			initial_shape = shape;

			// Without a live grid, the stored shape is passed to the next DigitShapeOptionsAdapter
			// created in InstantiateItem.
			if (shape_grid != null) {

				((DigitShapeOptionsAdapter)shape_grid.Adapter).InitialShape = shape;
				((BaseAdapter)shape_grid.Adapter).NotifyDataSetChanged ();
			}
		}

		public void SetInitialAnimation(GlyphAnimationType animation)
		{	
			adapter_view.SelectedAnimationPosition = -1;
			
			initial_animation = animation;

			if (animation_grid != null) {
				((AnimationsAdapter)animation_grid.Adapter).InitialAnimation = animation;
				((BaseAdapter)animation_grid.Adapter).NotifyDataSetChanged ();
			}
		}

		public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
		{
			View page_view = null;
			
			// Page kinds are looked up in CurrentOptions, while Count and page titles read
			// DigitOptions.
			var option_type_editor_attr = adapter_view.CurrentOptions[position];

			var activity = ((Android.App.Fragment)adapter_view).Activity;
			switch (option_type_editor_attr.Type)
			{
				case OptionType.Animation:
					animation_grid = (GridView)LayoutInflater.FromContext (activity).Inflate (Resource.Layout.multiOptionLayout, container, false);
					var animations_adapter = new AnimationsAdapter (adapter_view, activity, Resource.Layout.design_adapter_view, Resource.Id.tv_design_view, adapter_view.AvailableAnimations);
					animations_adapter.InitialAnimation = initial_animation;
					animation_grid.Adapter = animations_adapter;
					// One column per animation lays all animations out in a single row.
					animation_grid.NumColumns = adapter_view.AvailableAnimations.Count ();
					animation_grid.ItemClick += adapter_view.DigitOptionItemClicked;
					container.AddView (animation_grid);
					page_view = animation_grid;
					break;
				case OptionType.Color:
					picker_container = (ViewGroup)LayoutInflater.From (activity).Inflate (Resource.Layout.colorPickerLayout, container, false);
					// When an earlier colour page existed, its current colour is captured first so
					// a user's choice survives the page being recreated.
					if (picker != null) {
						color_picker_color = picker.Color;
					}
					picker = picker_container.FindViewById<ColorPicker>(Resource.Id.picker);
					picker.Color = color_picker_color;
					opacity_bar = picker_container.FindViewById<OpacityBar>(Resource.Id.opacitybar);
					// The opacity bar starts from the alpha byte of the stored ARGB colour.
					opacity_bar.Opacity = Color.GetAlphaComponent (color_picker_color);
					picker.AddOpacityBar (opacity_bar);
					sv_bar = picker_container.FindViewById<SVBar>(Resource.Id.svbar);
					picker.AddSVBar (sv_bar);
					picker.ColorChanged += adapter_view.ColorPickerColorChanged;
					container.AddView (picker_container);
					page_view = picker_container;
					Button reset_button = picker_container.FindViewById<Button> (Resource.Id.reset);
					adapter_view.SetColorPickerResetButton (reset_button);
					break;
				case OptionType.Shape:
					shape_grid = (GridView)LayoutInflater.FromContext (activity).Inflate (Resource.Layout.multiOptionLayout, container, false);
					DigitShapeOptionsAdapter = new DigitShapeOptionsAdapter (adapter_view, activity, Resource.Layout.shape_option, Resource.Id.shapeImage, adapter_view.AvailableDigitShapes);
					DigitShapeOptionsAdapter.InitialShape = initial_shape;
					shape_grid.Adapter = DigitShapeOptionsAdapter;
					shape_grid.NumColumns = 4;
					shape_grid.ItemClick += adapter_view.DigitOptionItemClicked;
					container.AddView (shape_grid);
					page_view = shape_grid;
					break;
				case OptionType.Size:
					ViewGroup size_container = (ViewGroup)LayoutInflater.FromContext (activity).Inflate (Resource.Layout.SeekBarLayout, container, false);	
					seekbar = size_container.FindViewById<SeekBar> (Resource.Id.size_seek_bar);
					seekbar.SetOnSeekBarChangeListener (adapter_view);
					// Progress is an offset from SeekBarMin. For example, a min of 10 and a max of
					// 50 gives progress 0 to 40, and initial_size is written into Progress on that
					// same scale.
					seekbar.Max = adapter_view.SeekBarMax - adapter_view.SeekBarMin;
					seekbar.Progress = initial_size;
					container.AddView (size_container);
					page_view = size_container;
					break;
			}
			
			// The page view itself is returned as the page key, which is what IsViewFromObject
			// compares against.
			return page_view;
		}
		
		public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
		{	
			View view = (View)@object;
			// Both grids share this branch. Nulling the matching field stops SetInitialShape and
			// SetInitialAnimation from touching a grid that has left the pager.
			if (view is GridView) {
				
				GridView grid_view = ((GridView)view);
				
				grid_view.ItemClick -= adapter_view.DigitOptionItemClicked;

				if (view == shape_grid) {
					shape_grid = null;
				}
				else if (view == animation_grid) {
					animation_grid = null;
				}
			} else if (view.Id == Resource.Id.colorPickerLayout) {
				// The colour page is recognised by its root view id, and its picker is looked up
				// again from the view. The picker field keeps its value so CurrentColorPickerColor
				// and the next colour page can still read it.
				ColorPicker picker = view.FindViewById<ColorPicker> (Resource.Id.picker);
				picker.ColorChanged -= adapter_view.ColorPickerColorChanged;
			}	else if (view.Id == Resource.Id.size_layout) {
				view.FindViewById<SeekBar> (Resource.Id.size_seek_bar).SetOnSeekBarChangeListener (null);
			}
			
			container.RemoveView((View)@object);
		}

		public override bool IsViewFromObject(View view, Java.Lang.Object @object)
		{
			return view == @object;
		}

		public override ICharSequence GetPageTitleFormatted(int position)
		{
			return new Java.Lang.String (adapter_view.DigitOptions [position].DisplayName);
		}
	}

}
