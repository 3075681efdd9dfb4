/*
 * Defines a reusable XAML content view whose constructor builds its child tree and sets layout
 * defaults, and which exposes its text, styling, image, flag and command settings as bindable
 * properties so a page can set or bind them. Each CLR property is a thin wrapper that reads and
 * writes its static BindableProperty through GetValue and SetValue, so values set in XAML, in code
 * or through a binding all land in the same store. Every property is registered with OneWay
 * default binding and no validation, coercion or change callbacks, so values are stored as given
 * and nothing in this class reacts to them.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mivolin.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArrowButton : ContentView
    {
        public ArrowButton()
        {
            // This must run first because it builds the child tree from the XAML; the assignments
            // below then override any HorizontalOptions or VerticalOptions set on the root element
            // there.
            InitializeComponent();
            // CenterAndExpand centers the control horizontally and asks a parent StackLayout for
            // spare space, while Start keeps it at the top vertically.
            HorizontalOptions = LayoutOptions.CenterAndExpand;
            VerticalOptions = LayoutOptions.Start;
            // Both flags already default to false, but writing them here stores them as local
            // values, which win over values a Style would supply; a later binding or explicit set
            // still replaces them.
            ButtonHasSubText = false;
            ButtonHasAlert = false;
        }

        /// <summary>
        /// The trailing nulls mean no validateValue, propertyChanged, propertyChanging, coerceValue
        /// or defaultValueCreator delegate is registered. Any string, including null or empty, is
        /// therefore accepted unchanged, and the default is null.
        /// </summary>
        public static BindableProperty ButtonMainTextProperty = BindableProperty.Create("ButtonMainText", typeof(string), typeof(ArrowButton), default(string), BindingMode.OneWay, null, null, null, null, null);
        public string ButtonMainText
        {
            get { return (string)GetValue(ButtonMainTextProperty); }
            set { SetValue(ButtonMainTextProperty, value); }
        }

        /// <summary>
        /// The color is kept as a plain string, exactly as set, with no parsing or check that it
        /// names a valid color.
        /// </summary>
        public static BindableProperty ButtonMainTextColorProperty = BindableProperty.Create("ButtonMainTextColor", typeof(string), typeof(ArrowButton), default(string), BindingMode.OneWay, null, null, null, null, null);
        public string ButtonMainTextColor
        {
            get { return (string)GetValue(ButtonMainTextColorProperty); }
            set { SetValue(ButtonMainTextColorProperty, value); }
        }

        /// <summary>
        /// The font size is also a string, so a value such as "14" is stored as text rather than a
        /// number and is never range-checked here.
        /// </summary>
        public static BindableProperty ButtonMainTextFontSizeProperty = BindableProperty.Create("ButtonMainTextFontSize", typeof(string), typeof(ArrowButton), default(string), BindingMode.OneWay, null, null, null, null, null);
        public string ButtonMainTextFontSize
        {
            get { return (string)GetValue(ButtonMainTextFontSizeProperty); }
            set { SetValue(ButtonMainTextFontSizeProperty, value); }
        }

        public static BindableProperty ButtonMainTextFontFamilyProperty = BindableProperty.Create("ButtonMainTextFontFamily", typeof(string), typeof(ArrowButton), default(string), BindingMode.OneWay, null, null, null, null, null);
        public string ButtonMainTextFontFamily
        {
            get { return (string)GetValue(ButtonMainTextFontFamilyProperty); }
            set { SetValue(ButtonMainTextFontFamilyProperty, value); }
        }

        public static BindableProperty ButtonMainTextFontAttributesProperty = BindableProperty.Create("ButtonMainTextFontAttributes", typeof(string), typeof(ArrowButton), default(string), BindingMode.OneWay, null, null, null, null, null);
        public string ButtonMainTextFontAttributes
        {
            get { return (string)GetValue(ButtonMainTextFontAttributesProperty); }
            set { SetValue(ButtonMainTextFontAttributesProperty, value); }
        }

        /// <summary>
        /// The arrow and icon image sources are strings rather than ImageSource objects; a null or
        /// empty value is stored as is, and this class does no file or resource lookup.
        /// </summary>
        public static BindableProperty ButtonArrowImageSourceProperty = BindableProperty.Create("ButtonArrowImageSource", typeof(string), typeof(ArrowButton), default(string), BindingMode.OneWay, null, null, null, null, null);
        public string ButtonArrowImageSource
        {
            get { return (string)GetValue(ButtonArrowImageSourceProperty); }
            set { SetValue(ButtonArrowImageSourceProperty, value); }
        }

        public static BindableProperty ButtonIconImageSourceProperty = BindableProperty.Create("ButtonIconImageSource", typeof(string), typeof(ArrowButton), default(string), BindingMode.OneWay, null, null, null, null, null);
        public string ButtonIconImageSource
        {
            get { return (string)GetValue(ButtonIconImageSourceProperty); }
            set { SetValue(ButtonIconImageSourceProperty, value); }
        }


        /// <summary>
        /// The sub text properties mirror the main text set one for one. Whether the sub text is
        /// shown is the separate flag ButtonHasSubText, so setting ButtonSubText alone leaves that
        /// flag unchanged.
        /// </summary>
        public static BindableProperty ButtonSubTextProperty = BindableProperty.Create("ButtonSubText", typeof(string), typeof(ArrowButton), default(string), BindingMode.OneWay, null, null, null, null, null);
        public string ButtonSubText
        {
            get { return (string)GetValue(ButtonSubTextProperty); }
            set { SetValue(ButtonSubTextProperty, value); }
        }

        public static BindableProperty ButtonSubTextColorProperty = BindableProperty.Create("ButtonSubTextColor", typeof(string), typeof(ArrowButton), default(string), BindingMode.OneWay, null, null, null, null, null);
        public string ButtonSubTextColor
        {
            get { return (string)GetValue(ButtonSubTextColorProperty); }
            set { SetValue(ButtonSubTextColorProperty, value); }
        }

        public static BindableProperty ButtonSubTextFontSizeProperty = BindableProperty.Create("ButtonSubTextFontSize", typeof(string), typeof(ArrowButton), default(string), BindingMode.OneWay, null, null, null, null, null);
        public string ButtonSubTextFontSize
        {
            get { return (string)GetValue(ButtonSubTextFontSizeProperty); }
            set { SetValue(ButtonSubTextFontSizeProperty, value); }
        }

        public static BindableProperty ButtonSubTextFontFamilyProperty = BindableProperty.Create("ButtonSubTextFontFamily", typeof(string), typeof(ArrowButton), default(string), BindingMode.OneWay, null, null, null, null, null);
        public string ButtonSubTextFontFamily
        {
            get { return (string)GetValue(ButtonSubTextFontFamilyProperty); }
            set { SetValue(ButtonSubTextFontFamilyProperty, value); }
        }

        public static BindableProperty ButtonSubTextFontAttributesProperty = BindableProperty.Create("ButtonSubTextFontAttributes", typeof(string), typeof(ArrowButton), default(string), BindingMode.OneWay, null, null, null, null, null);
        public string ButtonSubTextFontAttributes
        {
            get { return (string)GetValue(ButtonSubTextFontAttributesProperty); }
            set { SetValue(ButtonSubTextFontAttributesProperty, value); }
        }

        /// <summary>
        /// This defaults to false both in its registration and in the constructor. Because no
        /// propertyChanged callback is registered, flipping it only changes the stored value that
        /// bindings observe.
        /// </summary>
        public static BindableProperty ButtonHasSubTextProperty = BindableProperty.Create("ButtonHasSubText", typeof(bool), typeof(ArrowButton), false, BindingMode.OneWay, null, null, null, null, null);
        public bool ButtonHasSubText
        {
            get { return (bool)GetValue(ButtonHasSubTextProperty); }
            set { SetValue(ButtonHasSubTextProperty, value); }
        }

        public static BindableProperty ButtonHasAlertProperty = BindableProperty.Create("ButtonHasAlert", typeof(bool), typeof(ArrowButton), false, BindingMode.OneWay, null, null, null, null, null);
        public bool ButtonHasAlert
        {
            get { return (bool)GetValue(ButtonHasAlertProperty); }
            set { SetValue(ButtonHasAlertProperty, value); }
        }

        /// <summary>
        /// The default, default(string), is null, which is a valid default for an ICommand
        /// property, so an unbound control holds no command. This class itself never calls Execute
        /// or CanExecute.
        /// </summary>
        public static BindableProperty TappedCommandProperty = BindableProperty.Create("TappedCommand", typeof(ICommand), typeof(ArrowButton), default(string), BindingMode.OneWay, null, null, null, null, null);
        public ICommand TappedCommand
        {
            get { return (ICommand)GetValue(TappedCommandProperty); }
            set { SetValue(TappedCommandProperty, value); }
        }

        /// <summary>
        /// The parameter is typed as string, so only text, or null when unset, can be stored as the
        /// command argument.
        /// </summary>
        public static BindableProperty TappedCommandParameterProperty = BindableProperty.Create("TappedCommandParameter", typeof(string), typeof(ArrowButton), default(string), BindingMode.OneWay, null, null, null, null, null);
        public string TappedCommandParameter
        {
            get { return (string)GetValue(TappedCommandParameterProperty); }
            set { SetValue(TappedCommandParameterProperty, value); }
        }
    }
}
