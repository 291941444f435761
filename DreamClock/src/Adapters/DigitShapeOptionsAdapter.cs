/*
 * Supplies the cells of the digit shape grid, each showing the drawable for one CellShape and a
 * selection marker. Emoji shapes are greyed out and cannot be marked until the emoji pack is
 * purchased. As with the animation grid, a selected position of -1 on the adapter view makes the
 * marker follow InitialShape.
 */
using Android.Views;
using Android.Content;
using Android.Widget;
using DreamClock.Data;
using DreamClock.Util;
using Android.Media;

namespace DreamClock.Adapters
{
	public class DigitShapeOptionsAdapter : ArrayAdapter<CellShape>
	{
		IOptionsPagerAdapterView adapter_view;
		int image_view_id;
		public CellShape InitialShape;

		public DigitShapeOptionsAdapter(IOptionsPagerAdapterView adapterView, Context context, int layoutId, int imageViewId, CellShape[] objects) : base(context, layoutId, imageViewId, objects) 
		{ 
			image_view_id = imageViewId;
			adapter_view = adapterView;
		}

		public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
		{
			View row_view = convertView;
			var activity = ((Android.App.Fragment)adapter_view).Activity;
			row_view = row_view ?? LayoutInflater.FromContext (activity).Inflate (Resource.Layout.shape_option, null, false);
			ImageView shape_image_view = row_view.FindViewById<ImageView> (image_view_id);
			shape_image_view.SetImageDrawable (DreamClockUtil.GetDrawableForShape(activity, GetItem(position)));
			bool enabled = true;
			// Shapes whose numeric value is at or above EMOJI_SHAPE_BASE count as emoji shapes.
			// Without the purchase they are drawn at 20% opacity and flagged as disabled.
			if (!DreamApplication.Instance.ClockSettings.HasPurchasedEmojiPack1 && ((int)GetItem (position)) >= DreamClockModel.EMOJI_SHAPE_BASE) {
				shape_image_view.Alpha = 0.2f;
				enabled = false;
			} else {
				shape_image_view.Alpha = 1;
			}
			View selection_view = row_view.FindViewById<View> (Resource.Id.selectionView);

			// A disabled cell skips the InitialShape match and falls to the else branch. There
			// `!enabled` forces the marker off even if the stored or selected shape is a locked
			// emoji.
			if (adapter_view.SelectedShapePosition == -1 && enabled == true) {
				
				// Invisible rather than Gone keeps the marker's space, so grid cells keep the same
				// size whether marked or not.
				selection_view.Visibility = (GetItem (position) != InitialShape) ? ViewStates.Invisible : ViewStates.Visible;

			}
			else {
				
				selection_view.Visibility = (adapter_view.SelectedShapePosition != position || !enabled) ? ViewStates.Invisible : ViewStates.Visible;
			}
			return row_view;
		}
	}
}
