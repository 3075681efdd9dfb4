/*
 * Holds the state for a code confirmation screen. It keeps the current user's phone number,
 * formatted for display, and a command that checks the entered value held in
 * UserValidator.Phone.Name. The command sets an error message and IsNotValid on that field for a
 * view to show.
 */
using System.ComponentModel;
using System.Windows.Input;
using Mivolin.App;
using Xamarin.Forms;

namespace CustomerApp.ViewModels
{
    public class ConfirmViewModel : INotifyPropertyChanged
    {
        public ICommand OnValidationCommand { get; set; }

        public UserValidator UserValidator { get; set; }

        public string Phone { get; set; }

        public ConfirmViewModel()
        {
            // Name starts empty, so running the command before anything is typed reports the
            // required-code error.
            UserValidator = new UserValidator { Phone = new Field { Name = "" } };
            OnValidationCommand = new Command(obj =>
            {
                if (string.IsNullOrEmpty(UserValidator.Phone.Name))
                {
                    UserValidator.Phone.NotValidMessageError = "Code is required";
                    UserValidator.Phone.IsNotValid = true;

                }
                else if (UserValidator.Phone.Name.Length != 6)
                {
                    UserValidator.Phone.NotValidMessageError = "Invalid format";
                    UserValidator.Phone.IsNotValid = true;
                }
                else
                {
                    // Only IsNotValid is cleared here; the previous error message text is left on
                    // the field.
                    UserValidator.Phone.IsNotValid = false;
                }
            });

            // Reads App.CustomerInfo.User at construction, so a user must already be loaded when
            // this view model is created.
            Phone = App.CustomerInfo.User.Phone.ToPrettyString();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
