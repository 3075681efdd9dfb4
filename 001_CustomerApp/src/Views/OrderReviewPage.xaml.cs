/*
 * Builds the order review screen by loading its XAML, giving both lists their item templates, then
 * binding the page to a new review view model.
 */
using CustomerApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CustomerApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderReviewPage : ContentPage
    {
        public OrderReviewPage()
        {
            // Must run first, since it creates the orderProducts and washInstructions controls the
            // next lines use.
            InitializeComponent();
            orderProducts.ItemTemplate = new DataTemplate(LoadDataTemplate);
            washInstructions.ItemTemplate = CreateCheckedInfoTemplate();
            BindingContext = new OrderReviewViewModel();
        }
    }
}
