/*
 * Feeds a list of on/off toggle rows, one per ValueEditorAttribute, showing each option's display
 * name with its boolean value as the check state. Options tied to DashClock are disabled when
 * DashClock is not installed; that check runs once when the adapter is constructed.
 */
using System;
using System.Linq;
using Android.Widget;
using Android.Content;
using Android.Views;
using DreamClock.Attributes;
using DreamClock.Util;

namespace DreamClock
{	
	public class OptionsAdapter : ArrayAdapter<ValueEditorAttribute>
	{	
		ValueEditorAttribute[] options;
		Context context;
		bool is_dashclock_installed;

		/// <summary>
		/// The base adapter is given no items, so Count and GetView read from the options array
		/// instead.
		/// </summary>
		public OptionsAdapter(ValueEditorAttribute[] options, Context context, int layoutId = Resource.Layout.design_adapter_view) : base(context, layoutId, 0) 
		{ 
			this.context = context;
			this.options = options;
			is_dashclock_installed = DreamClockUtil.IsDashClockInstalled (Context);
		}
		
		public override int Count
		{
			// A null array yields an empty list rather than an exception.
			get { return options != null ? options.Count() : 0; }
		}
		
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			CheckBox row_view = (CheckBox)convertView;

			row_view = row_view ?? (CheckBox)LayoutInflater.FromContext (context).Inflate (Resource.Layout.toggle_row_item, null, false);
			ValueEditorAttribute drawOption = options [position];
			// A null Value shows as unchecked, and any other value must be a boxed bool.
			bool value = drawOption.Value != null ? (bool)drawOption.Value : false;

			row_view.Checked = value;
			row_view.Text = drawOption.DisplayName;

			// Options whose element name contains dashclock, in any letter case, follow the
			// install check. Other rows leave Enabled untouched.
			if (drawOption.AssociatedElementName.ToLower ().Contains ("dashclock")) {
				row_view.Enabled = is_dashclock_installed;
			}
			return row_view;
		}
	}
}
