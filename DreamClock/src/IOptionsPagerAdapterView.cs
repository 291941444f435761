/*
 * Options pager view contract. It extends the config view with seek bar listening and range,
 * selected shape and animation positions, and current options. It also adds handlers for digit
 * clicks, color changes and a color reset button.
 */
using Android.Widget;
using DreamClock.Data;
using Com.Pelvelia.Holocolorpicker;
using DreamClock.Views;

namespace DreamClock
{
	public interface IOptionsPagerAdapterView : IDreamClockConfigView, SeekBar.IOnSeekBarChangeListener
	{
		int SeekBarMax { get; }
		int SeekBarMin { get; }
		
		int SelectedShapePosition { get; set; }
		int SelectedAnimationPosition { get; set; }
		
		IOptionTypeValueEditorAttribute[] CurrentOptions { get; }
		
		void DigitOptionItemClicked (object sender, AdapterView.ItemClickEventArgs args);
		void ColorPickerColorChanged (object sender, ColorPicker.ColorChangedEventArgs args);
		
		void SetColorPickerResetButton (Button button);
	}
}
