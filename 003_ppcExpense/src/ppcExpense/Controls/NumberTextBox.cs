using System;
using System.Globalization;
using System.Windows.Forms;

namespace ppcExpense.Controls
{
    /// <summary>
    /// A text box that takes a positive number with at most Decimals decimals.
    /// </summary>
    public class NumberTextBox : TextBox
    {
        private uint decimals;

        /// <summary>
        /// Gets or sets how many decimals the box shows and takes
        /// </summary>
        public uint Decimals
        {
            get { return decimals; }
            set { decimals = value; }
        }

        /// <summary>
        /// Gets or sets the number shown. The getter throws FormatException when the text is empty
        /// or not a number in the current culture.
        /// </summary>
        public double Value
        {
            get { return double.Parse(this.Text, CultureInfo.CurrentCulture); }
            set { this.Text = value.ToString("F" + decimals, CultureInfo.CurrentCulture); }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            // The shown number is selected, so typing replaces it.
            base.OnGotFocus(e);
            this.SelectAll();
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Editing keys such as Backspace are control characters and always pass.
            if (!char.IsControl(e.KeyChar))
            {
                string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                // The text as it would read once the key replaces the selection.
                string text = this.Text.Remove(this.SelectionStart, this.SelectionLength)
                    .Insert(this.SelectionStart, e.KeyChar.ToString());
                int separatorIndex = text.IndexOf(separator);

                // Only digits and one separator with at most Decimals digits after it are taken.
                if (!char.IsDigit(e.KeyChar) && separator.IndexOf(e.KeyChar) == -1)
                    e.Handled = true;
                else if (separatorIndex > -1 && (separatorIndex != text.LastIndexOf(separator) ||
                         text.Length - separatorIndex - separator.Length > decimals))
                    e.Handled = true;
            }

            base.OnKeyPress(e);
        }
    }
}
