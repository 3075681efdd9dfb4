/*
 * Draws a radio-style indicator with SkiaSharp: an outlined circle when unselected, and an outline
 * plus a filled inner circle in the selected color when selected. Each appearance setting is a
 * bindable property whose change callback invalidates the surface, so the next paint pass redraws
 * from current values. Size-related ones also request a new measure. Tapping, when enabled,
 * toggles IsSelected, and because every property binds two-way by default, the new state is
 * written back to a bound source.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;


namespace Mivolin.App.Controls
{
    public class RadioButton : SKCanvasView
    {
        public static readonly BindableProperty IsSelectedProperty =
            BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(RadioButton),
                false, BindingMode.TwoWay, propertyChanged: OnVisualPropertyChanged);

        public static readonly BindableProperty IsTapEnabledProperty =
            BindableProperty.Create(nameof(IsTapEnabled), typeof(bool), typeof(RadioButton),
                false, BindingMode.TwoWay, propertyChanged: OnTapEnabledPropertyChanged);

        /// <summary>
        /// Radii and stroke width are ints used directly in the canvas's pixel coordinates, the
        /// same space as the surface's Width and Height.
        /// </summary>
        public static readonly BindableProperty InnerRadiusProperty =
            BindableProperty.Create(nameof(InnerRadius), typeof(int), typeof(RadioButton),
                12, BindingMode.TwoWay, propertyChanged: OnSizePropertyChanged);

        public static readonly BindableProperty OuterRadiusProperty =
            BindableProperty.Create(nameof(OuterRadius), typeof(int), typeof(RadioButton),
                20, BindingMode.TwoWay, propertyChanged: OnSizePropertyChanged);

        public static readonly BindableProperty OuterCircleStrokeProperty =
            BindableProperty.Create(nameof(OuterCircleStroke), typeof(int), typeof(RadioButton),
                3, BindingMode.TwoWay, propertyChanged: OnSizePropertyChanged);

        /// <summary>
        /// GroupId is stored and triggers a redraw, but nothing in this class reads it, so
        /// selecting one button does not by itself deselect any other.
        /// </summary>
        public static readonly BindableProperty GroupIdProperty =
            BindableProperty.Create(nameof(GroupId), typeof(string), typeof(RadioButton),
                string.Empty, BindingMode.TwoWay, propertyChanged: OnVisualPropertyChanged);

        public static readonly BindableProperty SelectedColorProperty =
            BindableProperty.Create(nameof(SelectedColor), typeof(Color), typeof(RadioButton),
                Color.FromHex("#0068E2"), BindingMode.TwoWay, propertyChanged: OnVisualPropertyChanged);

        public static readonly BindableProperty UnSelectedColorProperty =
            BindableProperty.Create(nameof(UnSelectedColor), typeof(Color), typeof(RadioButton),
                Color.LightGray, BindingMode.TwoWay, propertyChanged: OnVisualPropertyChanged);

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public bool IsTapEnabled
        {
            get { return (bool)GetValue(IsTapEnabledProperty); }
            set { SetValue(IsTapEnabledProperty, value); }
        }

        public int InnerRadius
        {
            get { return (int)GetValue(InnerRadiusProperty); }
            set { SetValue(InnerRadiusProperty, value); }
        }

        public int OuterRadius
        {
            get { return (int)GetValue(OuterRadiusProperty); }
            set { SetValue(OuterRadiusProperty, value); }
        }

        public int OuterCircleStroke
        {
            get { return (int)GetValue(OuterCircleStrokeProperty); }
            set { SetValue(OuterCircleStrokeProperty, value); }
        }

        public string GroupId
        {
            get { return GetValue(GroupIdProperty).ToString(); }
            set { SetValue(GroupIdProperty, value); }
        }

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        public Color UnSelectedColor
        {
            get { return (Color)GetValue(UnSelectedColorProperty); }
            set { SetValue(UnSelectedColorProperty, value); }
        }

        /// <summary>
        /// A single recognizer instance is kept so the IsTapEnabled callback can add and later
        /// remove the same object from GestureRecognizers.
        /// </summary>
        readonly TapGestureRecognizer radioTapGesture = new TapGestureRecognizer();

        /// <summary>
        /// IsTapEnabled still holds its default false here, so the check below adds nothing at
        /// construction; the Tapped handler is attached up front so the recognizer works as soon as
        /// it is added.
        /// </summary>
        public RadioButton()
        {
            PaintSurface += OnCanvasViewPaintSurface;
            radioTapGesture.Tapped += delegate
            {
                // Toggles rather than sets, so tapping a selected button deselects it.
                IsSelected = !IsSelected;
            };
            if (IsTapEnabled)
            {
                GestureRecognizers.Add(radioTapGesture);
            }
        }
        /// <summary>
        /// Integer division centers both circles, e.g. a 100x101 pixel surface gives center (50,
        /// 50). Skia strokes straddle the path, so with the defaults the ring covers radii 18.5 to
        /// 21.5 and the filled dot reaches radius 12, leaving a gap between them.
        /// </summary>
        void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            SKPaint paint = new SKPaint
            {
                Style = SKPaintStyle.Stroke,
                StrokeWidth = OuterCircleStroke,
                IsAntialias = true
            };

            SKImageInfo info = args.Info;
            SKSurface surface = args.Surface;
            SKCanvas canvas = surface.Canvas;

            // Clears the surface to transparent so only the circles drawn below appear.
            canvas.Clear();

            if (!IsSelected)
            {
                paint.Color = UnSelectedColor.ToSKColor();
                canvas.DrawCircle(info.Width / 2,
                                     info.Height / 2,
                                     OuterRadius,
                                     paint);
                return;
            }

            paint.Color = SelectedColor.ToSKColor();
            canvas.DrawCircle(info.Width / 2,
                                 info.Height / 2,
                                 OuterRadius,
                                 paint);
            // The same paint is switched to fill mode, so the inner dot keeps the selected color.
            paint.Style = SKPaintStyle.Fill;
            canvas.DrawCircle(args.Info.Width / 2,
                             args.Info.Height / 2,
                             InnerRadius,
                             paint);
        }

        static void OnVisualPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is RadioButton radioButton)
            {
                radioButton.InvalidateSurface();
            }
        }
        /// <summary>
        /// IsTapEnabled is set after construction (markup or a binding), so the tap gesture is
        /// added and removed here.
        /// </summary>
        static void OnTapEnabledPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is RadioButton radioButton)
            {
                if ((bool)newValue)
                    radioButton.GestureRecognizers.Add(radioButton.radioTapGesture);
                else
                    radioButton.GestureRecognizers.Remove(radioButton.radioTapGesture);
                radioButton.InvalidateSurface();
            }
        }
        /// <summary>
        /// Besides redrawing, InvalidateMeasure asks layout to measure the control again after a
        /// radius or stroke change.
        /// </summary>
        static void OnSizePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is RadioButton radioButton)
            {
                radioButton.InvalidateSurface();
                radioButton.InvalidateMeasure();
            }
        }
    }
}
