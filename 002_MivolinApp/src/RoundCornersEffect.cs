/*
 * A routing effect for rounded corners, driven by an attached CornerRadius property. Setting a
 * positive radius on a View adds one instance of the effect if it has none, and setting 0 removes
 * it. The radius stays readable through GetCornerRadius.
 */
using System.Linq;
using Xamarin.Forms;

namespace Mivolin.App
{
    public class RoundCornersEffect : RoutingEffect
    {
        /// <summary>
        /// The default is 6. The change callback runs only when the value changes, so the default
        /// alone adds no effect.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty =
                BindableProperty.CreateAttached("CornerRadius", typeof(int), typeof(RoundCornersEffect), 6,
                    propertyChanged: OnCornerRadiusChanged);

        public RoundCornersEffect() : base("Mivolin.App.RoundCornersEffect")
        {
        }

        public static int GetCornerRadius(BindableObject view)
        {
            return (int)view.GetValue(CornerRadiusProperty);
        }

        public static void SetCornerRadius(BindableObject view, int value)
        {
            view.SetValue(CornerRadiusProperty, value);
        }

        static void OnCornerRadiusChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Bindables that are not a View are ignored.
            var view = bindable as View;
            if (view == null)
            {
                return;
            }
            var cornerRadius = (int)newValue;
            var effect = view.Effects.OfType<RoundCornersEffect>().FirstOrDefault();

            // A negative radius neither adds nor removes the effect. Changing between positive
            // values keeps the existing effect.
            if (cornerRadius > 0 && effect == null)
                view.Effects.Add(new RoundCornersEffect());

            if (cornerRadius == 0 && effect != null)
                view.Effects.Remove(effect);
        }
    }
}
