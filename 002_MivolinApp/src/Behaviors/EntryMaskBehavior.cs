using System.Linq;
using Xamarin.Forms;

namespace Mivolin.App.Behaviors
{
    /// <summary>
    /// The base of the entry masks: each time the text changes it is rewritten by
    /// <see cref="Format"/>; a text that the mask leaves alone is kept as typed.
    /// </summary>
    public abstract class EntryMaskBehavior : Behavior<Entry>
    {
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

        /// <summary>
        /// Returns the masked text.
        /// </summary>
        protected abstract string Format(string text);

        protected static string Digits(string text)
        {
            return new string(text.Where(char.IsDigit).ToArray());
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry  = (Entry)sender;
            var masked = Format(e.NewTextValue ?? string.Empty);

            if (masked != entry.Text)
            {
                entry.Text = masked;
            }
        }
    }
}
