/*
 * Supplies the cells of the animation picker grid, each showing the display string for one
 * GlyphAnimationType plus a selection marker. The selected position lives on the owning
 * IOptionsPagerAdapterView. OptionsPagerAdapter resets that position to -1 and sets
 * InitialAnimation before refreshing, so the marker follows the stored animation until the user
 * picks a cell.
 */
using Android.Content;
using Android.Widget;
using Android.Views;
using DreamClock.Views;
using DreamClock.Util;

namespace DreamClock.Adapters
{
	public class AnimationsAdapter : ArrayAdapter<GlyphAnimationType>
	{
		IOptionsPagerAdapterView adapter_view;
		int text_view_id;
		public GlyphAnimationType InitialAnimation;

		public AnimationsAdapter(IOptionsPagerAdapterView adapterView, Context context, int layoutId, int textViewId, GlyphAnimationType[] objects) : base(context, layoutId, textViewId, objects) 
		{ 
			text_view_id = textViewId;
			adapter_view = adapterView;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View row_view = convertView;
			// The adapter view must be an Android Fragment, since its Activity is the context used
			// for inflation.
			var activity = ((Android.App.Fragment)adapter_view).Activity;
			row_view = row_view ?? LayoutInflater.FromContext (activity).Inflate (Resource.Layout.design_adapter_view, null, false);
			row_view.FindViewById<TextView> (text_view_id).Text = DreamClockUtil.GetStringForGlyphAnimationType (GetItem(position));

			View selection_view = row_view.FindViewById<View> (Resource.Id.selectionView);
			// A value of -1 means nothing has been picked yet, so the marker is matched by value
			// against InitialAnimation rather than by position.
			if (adapter_view.SelectedAnimationPosition == -1) {
				selection_view.Visibility = (GetItem (position) != InitialAnimation) ? ViewStates.Gone : ViewStates.Visible;
			}
			else {
				selection_view.Visibility = (adapter_view.SelectedAnimationPosition != position) ? ViewStates.Gone : ViewStates.Visible;
			}

			return row_view;
		}
	}

}
