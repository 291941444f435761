/*
 * Animates a view's layout height between zero and its natural height to reveal or collapse it.
 * The constructor measures the view at its current width with unbounded height to find the target
 * height, and makes a view being shown visible before the first frame. Each frame then rewrites
 * the height in its layout params.
 */
using Android.Views;
using Android.Views.Animations;

namespace DreamClock.Animations
{
	public class ShowHideAnimation : Animation
	{
		View view;
		int original_height;	
		bool show;
		bool gone_when_hidden;
		
		public ShowHideAnimation (View view, bool show, bool goneWhenHidden=false)
		{
			this.Duration = view.Resources.GetInteger (Android.Resource.Integer.ConfigShortAnimTime);
			this.show = show;
			this.gone_when_hidden = goneWhenHidden;
			this.view = view;
			view.Measure(
				View.MeasureSpec.MakeMeasureSpec(view.Width,  MeasureSpecMode.Exactly),
	            View.MeasureSpec.MakeMeasureSpec(0,  MeasureSpecMode.Unspecified)
	        );
			
			original_height = view.MeasuredHeight;
	
			if (show)
				view.Visibility = ViewStates.Visible;
		}
		
		protected override void ApplyTransformation (float interpolatedTime, Transformation t)
		{
			base.ApplyTransformation (interpolatedTime, t);
			var layoutParams = view.LayoutParameters;
			if (show) {
				// Example: with a measured height of 200 at interpolated time 0.25, this gives 50
				// when showing and 150 when hiding.
				layoutParams.Height = (int)(original_height * interpolatedTime);
			} else {
				layoutParams.Height = (int)(original_height * (1 - interpolatedTime));
			}
			view.LayoutParameters = layoutParams;
			
			if (interpolatedTime == 1 && !show)
				view.Visibility = (!gone_when_hidden) ? ViewStates.Invisible : ViewStates.Gone;
		}
	}
}
