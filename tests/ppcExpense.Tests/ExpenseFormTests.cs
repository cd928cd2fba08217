/*
 * Drives the forms the way a user would, through TestFiles helpers that reach private controls and
 * handlers by name, and checks what appears on screen and in the data file. The constructor resets
 * the files before each test, but the forms held in FormUtils' static fields persist from test to
 * test within the run. The expected values rest on the default settings: nine types, Food with
 * Groceries and Restaurant, and EUR as the base with two further currencies.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Logic;
using ppcExpense.Controls;
using Xunit;

namespace ppcExpense.Tests
{
    public class ExpenseFormTests
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so this reset runs before each one.
        /// </summary>
        public ExpenseFormTests()
        {
            TestFiles.Reset();
        }

        /// <summary>
        /// Opening the form through the main form's button runs ResetFormAndFocus, so the reused
        /// FrmExpense is cleared for the chosen type.
        /// </summary>
        private static FrmExpense OpenType(string type)
        {
            TestFiles.ClickType(TestFiles.ShowMainForm(), type);
            return FormUtils.ExpenseForm;
        }

        [Fact]
        public void Start_ShowsOneButtonPerTypeAsTheSettingsSay()
        {
            Settings settings = new Settings();
            // The nine name and enabled pairs go to ids 1 through 9 in order. The cache is
            // reloaded afterwards because FrmMain reads the buttons only in its constructor.
            settings.UpdateCustomButtonsXml("Food", true, "Travel", false, "Home", true, "Health", true, "Clothes", true,
                "Fun", true, "Phone", true, "Other", true, "Income", true);
            settings.SaveChanges();
            Program.LoadCache();

            FrmMain main = TestFiles.ShowMainForm();

            // A count of nine means the buttons are the form's only controls.
            Assert.Equal(9, main.Controls.Count);
            // Passing false to Find searches only the form's direct children.
            Button travel = (Button)main.Controls.Find("btnType2", false)[0];
            Assert.Equal("Travel", travel.Text);
            Assert.False(travel.Enabled);
            Assert.True(main.Controls.Find("btnType9", false)[0].Enabled);
            // The currencies come from the default settings and are left untouched by the button
            // update.
            Assert.Equal("EUR", Cache.Instance.BaseCurrency.Name);
            Assert.Equal(2, Cache.Instance.Currencies.Count);
        }

        [Fact]
        public void NewEntry_AddKeepsTheEntryAndLosingFocusWritesIt()
        {
            FrmExpense form = OpenType("Food");
            Assert.True(form.Visible);
            Assert.Equal("New Expense", form.Text);
            ComboBox cbSubtype = TestFiles.Get<ComboBox>(form, "cbSubtype");
            // The list holds the type's subtypes followed by Unclassified.
            Assert.Equal(new[] { "Groceries", "Restaurant", "Unclassified" }, (List<string>)cbSubtype.DataSource);

            NumberTextBox tbAmount = TestFiles.Get<NumberTextBox>(form, "tbAmount");
            TextBox tbNotes = TestFiles.Get<TextBox>(form, "tbNotes");
            tbAmount.Text = "12.5";
            cbSubtype.SelectedItem = "Restaurant";
            tbNotes.Text = "lunch";
            // Add clears the amount and notes but writes nothing yet, so the data file is still
            // empty.
            TestFiles.Get<Button>(form, "btnAdd").PerformClick();

            Assert.Equal(0, tbAmount.Value);
            Assert.Equal(string.Empty, tbNotes.Text);
            Assert.Empty(TestFiles.ReadRepository());

            // Enter in Notes adds too.
            tbAmount.Text = "3";
            // '\r' is Enter. The second line below shows that after Add the subtype is back at its
            // first item and the notes stay empty.
            TestFiles.Raise(tbNotes, "OnKeyPress", new KeyPressEventArgs('\r'));

            // The handler is called directly, as if the form had lost focus. It writes both
            // entries in the order they were added, as tab-separated date (yyyy-MM-dd), type,
            // subtype, amount and notes.
            TestFiles.Call(form, "FrmExpense_Deactivate", form, EventArgs.Empty);
            string today = DateTime.Now.ToString("yyyy'-'MM'-'dd");
            Assert.Equal(new[] { today + "\tFood\tRestaurant\t12.5\tlunch", today + "\tFood\tGroceries\t3\t" },
                TestFiles.ReadRepository());

            // The title follows the type chosen on the main form.
            Assert.Equal("New Income", OpenType("Income").Text);
        }

        [Fact]
        public void Currency_ListsTheBaseFirstAndStoresTheAmountTimesTheRate()
        {
            FrmExpense form = OpenType("Food");
            ContextMenu currencies = TestFiles.Get<ContextMenu>(form, "contextMenuCurrencies");
            List<string> names = new List<string>();
            foreach (MenuItem item in currencies.MenuItems)
                names.Add(item.Text);
            // The base currency comes first, then the others.
            Assert.Equal(new[] { "EUR", "USD", "GBP" }, names);

            currencies.MenuItems[1].PerformClick();
            Assert.Equal("USD", TestFiles.Get<LinkLabel>(form, "lnkCurrency").Text);
            TestFiles.Get<NumberTextBox>(form, "tbAmount").Text = "10";
            TestFiles.Get<Button>(form, "btnAdd").PerformClick();
            TestFiles.Call(form, "FrmExpense_Deactivate", form, EventArgs.Empty);

            // An amount of 10 in USD is stored as 8.5 in the base currency, so one USD is worth
            // 0.85 EUR under the default rate. The comparison allows 6 decimal places because the
            // values are doubles.
            Assert.Equal(8.5, IO.GetExpenses(DateTime.MinValue, DateTime.MaxValue)[0].Amount, 6);
        }

        [Fact]
        public void CopyAndPaste_OnTheAmountFieldsContextMenu()
        {
            FrmExpense form = OpenType("Food");
            NumberTextBox tbAmount = TestFiles.Get<NumberTextBox>(form, "tbAmount");
            ContextMenu menu = TestFiles.Get<ContextMenu>(form, "contextMenuCopyPaste");
            // The copy and paste menu is the amount box's context menu.
            Assert.Same(menu, tbAmount.ContextMenu);
            // Showing the menu would wait for a tap; it only records the control it was shown on.
            TestFiles.Set(menu, "src_control", tbAmount);

            tbAmount.Text = "42.5";
            // Copy keeps the value even after the box is cleared, and Paste puts it back.
            TestFiles.Get<MenuItem>(form, "miCopy").PerformClick();
            tbAmount.Text = string.Empty;
            TestFiles.Get<MenuItem>(form, "miPaste").PerformClick();

            Assert.Equal("42.5", tbAmount.Text);
        }

        [Fact]
        public void TappingTheLabels_OpensTheListAndTheCalendar()
        {
            FrmExpense form = OpenType("Food");
            Label lblSubtype = TestFiles.Get<Label>(form, "lblSubtype");
            Label lblDate = TestFiles.Get<Label>(form, "lblDate");

            // A left tap at (5, 5) on each label opens the control it names.
            TestFiles.Raise(lblSubtype, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            ComboBox cbSubtype = TestFiles.Get<ComboBox>(form, "cbSubtype");
            Assert.True(cbSubtype.DroppedDown);
            // The list and, below, the calendar are closed again, because the same form instance
            // carries over to later tests.
            cbSubtype.DroppedDown = false;

            TestFiles.Raise(lblDate, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            DateTimePicker picker = TestFiles.Get<DateTimePicker>(form, "dtpExpenseDate");
            // month_calendar is the picker's private drop-down, read by name; its Visible flag
            // shows whether the calendar is open.
            Control calendar = TestFiles.Get<Control>(picker, "month_calendar");
            Assert.True(calendar.Visible);
            calendar.Hide();
        }

        [Fact]
        public void Layout_FollowsTheScreen()
        {
            FrmExpense form = OpenType("Food");
            Rectangle screen = Screen.PrimaryScreen.Bounds;
            bool landscape = screen.Width > screen.Height;
            // A window manager fits each window to the screen, which raises Resize.
            form.Bounds = screen;
            // Setting Bounds raises Resize on the report form as well.
            FormUtils.ReportForm.Bounds = screen;

            // The landscape layout hides the Date label; portrait and square show it.
            Assert.Equal(!landscape, TestFiles.Get<Label>(form, "lblDate").Visible);
            // squareMode is true only when the screen's width equals its height.
            Assert.Equal(screen.Width == screen.Height, TestFiles.Get<bool>(form, "squareMode"));
            // In portrait the report's list starts at the left edge; in landscape it sits
            // elsewhere.
            Assert.Equal(!landscape, TestFiles.Get<ListView>(FormUtils.ReportForm, "lvResults").Location.X == 0);
        }

        [Fact]
        public void Navigation_BackReturnsToTheFormBefore()
        {
            FrmMain main = TestFiles.ShowMainForm();
            TestFiles.ClickType(main, "Food");
            FrmExpense expense = FormUtils.ExpenseForm;
            Assert.False(main.Visible);

            // Back returns along the chain main, expense, report and statistics, each form showing
            // the one that opened it.
            TestFiles.Get<Button>(expense, "btnReport").PerformClick();
            Assert.True(FormUtils.ReportForm.Visible);
            Assert.False(expense.Visible);
            TestFiles.Get<Button>(FormUtils.ReportForm, "btnStatistic").PerformClick();
            Assert.True(FormUtils.StatisticsForm.Visible);

            TestFiles.Get<Button>(FormUtils.StatisticsForm, "btnBack").PerformClick();
            Assert.True(FormUtils.ReportForm.Visible);
            Assert.False(FormUtils.StatisticsForm.Visible);
            TestFiles.Get<Button>(FormUtils.ReportForm, "btnBack").PerformClick();
            Assert.True(expense.Visible);
            TestFiles.Get<Button>(expense, "btnBack").PerformClick();
            Assert.True(main.Visible);
            Assert.False(expense.Visible);
        }

        [Fact]
        public void NumberTextBox_ParsesAndTakesOnlyANumberWithDecimals()
        {
            // The setter formats with F2, so 3 shows as "3.00"; this assertion and the ones below
            // assume the current culture uses '.' as the decimal separator.
            NumberTextBox box = new NumberTextBox();
            box.Decimals = 2;
            box.Value = 3;
            Assert.Equal("3.00", box.Text);

            box.Text = string.Empty;
            // The getter throws on empty text and on text with a stray letter.
            Assert.Throws<FormatException>(() => box.Value);
            box.Text = "1x";
            Assert.Throws<FormatException>(() => box.Value);

            box.Text = string.Empty;
            // A key is appended only when the handler leaves it unhandled. 'a' is refused; '1',
            // '2' and '.' pass; '5' makes one decimal; the second '.' would give two separators
            // and is refused; '3' makes two decimals; '7' would make three and is refused; '-' is
            // neither a digit nor a separator.
            foreach (char c in "a12.5.37-")
            {
                KeyPressEventArgs e = new KeyPressEventArgs(c);
                TestFiles.Raise(box, "OnKeyPress", e);
                if (!e.Handled)
                    box.AppendText(c.ToString());
            }
            Assert.Equal("12.53", box.Text);
            Assert.Equal(12.53, box.Value);

            // A key that replaces the selection is judged on the text it leaves.
            box.SelectAll();
            // With all of "12.53" selected, '9' would leave "9", so it passes even though the
            // current text already has two decimals.
            KeyPressEventArgs digit = new KeyPressEventArgs('9');
            TestFiles.Raise(box, "OnKeyPress", digit);
            Assert.False(digit.Handled);
        }
    }
}
