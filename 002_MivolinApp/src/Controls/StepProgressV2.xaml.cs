/*
 * Declares the step-progress display modes and orientations, and an interface that converts a
 * native float object to a double.
 */
using Mivolin.App;
using Mivolin.App.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;
namespace Mivolin.App.Controls
{
	public enum StepProgressMode
    {
		FillCompleted,
		FillCurrent,
		Dots
    }	

	public enum StepProgressOrientation
    {
		Horizontal,
		Vertical
    }


	public interface NativeFloatHelper
    {
		double convertNativeFloat(object nFloat);
    }
}
