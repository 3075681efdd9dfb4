/*
 * Listens to the entry's TextChanged event while attached and recomputes a read-only bindable flag
 * on each change. The flag starts false and is first set by a text change, so an entry that has
 * never been typed in counts as invalid.
 */
using Xamarin.Forms;

namespace Mivolin.App.Behaviors
{
    /// <summary>
    /// Tells whether the entry holds any text: <see cref="IsValid"/> is false while it is empty
    /// or blank.
    /// </summary>
    public class EmptyEntryValidatorBehavior : Behavior<Entry>
    {
        /// <summary>
        /// The key is private, so only this behavior can write IsValid; bindings can read the flag
        /// but cannot set it.
        /// </summary>
        private static readonly BindablePropertyKey IsValidPropertyKey = BindableProperty.CreateReadOnly(nameof(IsValid), typeof(bool), typeof(EmptyEntryValidatorBehavior), false);

        public static readonly BindableProperty IsValidProperty = IsValidPropertyKey.BindableProperty;

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            private set { SetValue(IsValidPropertyKey, value); }
        }

        protected override void OnAttachedTo(Entry entry)
        {
            base.OnAttachedTo(entry);
            entry.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(entry);
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            IsValid = !string.IsNullOrWhiteSpace(e.NewTextValue);
        }
    }
}
