/*
 * Spinner adapter for string items whose drop-down rows carry a leading icon picked by a
 * case-insensitive match on the item text. Text containing daydream is checked first, then home,
 * and any other text gets the lock icon. A recycled row is reused rather than inflating a new one.
 */
using Android.Widget;
using Android.Content;
using Android.Views;
using System;

namespace DreamClock
{
	class ClockSpinnerAdapter : ArrayAdapter<String>
	{
		public ClockSpinnerAdapter(Context context, int itemRes, string[] items) : base(context, itemRes, items)
		{
			
		}

		public override View GetDropDownView (int position, View convertView, ViewGroup parent)
		{
			TextView root = (TextView)convertView ?? 
				(TextView)LayoutInflater.From (this.Context).Inflate (Resource.Layout.clock_video_spinner_item, parent, false);

			var item = this.GetItem(position);
			if (item.ToLower ().Contains ("daydream"))
				root.SetCompoundDrawablesWithIntrinsicBounds (Resource.Drawable.ic_action_preview_video, 0, 0, 0);
			else if (item.ToLower ().Contains ("home"))
				root.SetCompoundDrawablesWithIntrinsicBounds (Resource.Drawable.ic_action_home_video, 0, 0, 0);
			else  {
				root.SetCompoundDrawablesWithIntrinsicBounds (Resource.Drawable.ic_action_lock_closed, 0, 0, 0);
			}
			
			root.Text = item;
			
			return root;
		}
	}
}
