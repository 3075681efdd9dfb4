using Xamarin.Forms;

namespace Mivolin.App.Controls
{
    /// <summary>
    /// Shows the progress through <see cref="StepCount"/> steps as a row of dots, "●" for a filled
    /// step and "○" for an open one. <see cref="Step"/> counts from 0. In Dots and FillCurrent
    /// mode only the current step is filled; in FillCompleted mode every step up to it. With
    /// <see cref="LinesVisible"/> a line joins the dots.
    /// </summary>
    public class StepProgress : StackLayout
    {
        public static readonly BindableProperty StepCountProperty = BindableProperty.Create(nameof(StepCount), typeof(int), typeof(StepProgress), 0, propertyChanged: Redraw);
        public static readonly BindableProperty StepProperty = BindableProperty.Create(nameof(Step), typeof(int), typeof(StepProgress), 0, propertyChanged: Redraw);
        public static readonly BindableProperty ModeProperty = BindableProperty.Create(nameof(Mode), typeof(StepProgressMode), typeof(StepProgress), StepProgressMode.FillCompleted, propertyChanged: Redraw);
        public static readonly BindableProperty LinesVisibleProperty = BindableProperty.Create(nameof(LinesVisible), typeof(bool), typeof(StepProgress), true, propertyChanged: Redraw);

        public StepProgress()
        {
            Orientation = StackOrientation.Horizontal;
            Spacing = 6;
        }

        public int StepCount
        {
            get { return (int)GetValue(StepCountProperty); }
            set { SetValue(StepCountProperty, value); }
        }

        public int Step
        {
            get { return (int)GetValue(StepProperty); }
            set { SetValue(StepProperty, value); }
        }

        public StepProgressMode Mode
        {
            get { return (StepProgressMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        public bool LinesVisible
        {
            get { return (bool)GetValue(LinesVisibleProperty); }
            set { SetValue(LinesVisibleProperty, value); }
        }

        private static void Redraw(BindableObject bindable, object oldValue, object newValue)
        {
            var progress = (StepProgress)bindable;

            progress.Children.Clear();

            for (int step = 0; step < progress.StepCount; step++)
            {
                if (step > 0 && progress.LinesVisible)
                {
                    progress.Children.Add(new BoxView { HeightRequest = 2, WidthRequest = 20, VerticalOptions = LayoutOptions.Center, Color = Constants.DeepOcean });
                }

                var filled = progress.Mode == StepProgressMode.FillCompleted ? step <= progress.Step : step == progress.Step;

                progress.Children.Add(new Label { Text = filled ? "●" : "○", TextColor = Constants.DeepOcean });
            }
        }
    }
}
