/*
 * Drives the expense report form through its menus, buttons and private handlers against a small
 * repository file, then checks the listed rows, the drill-down levels, sorting, income rows,
 * filtering, deleting, modifying and exporting. xUnit builds a new instance for each test, so
 * every test starts from the constructor's six records with From moved back to last New Year's
 * Eve. The helpers read the report's private fields and call its handlers through TestFiles'
 * reflection. Deletes and modifies are checked by reading the repository file back, line by line.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Entities;
using Logic;
using ppcExpense.Controls;
using Utils;
using Xunit;

namespace ppcExpense.Tests
{
    public class ReportFormTests
    {
        private static readonly DateTime Today = DateTime.Now.Date;
        // Earlier than today, though its short date sorts after today's as text.
        private static readonly DateTime LastNewYearsEve = new DateTime(DateTime.Now.Year - 1, 12, 31);

        private FrmReport report;
        private ListView lvResults;

        /// <summary>
        /// The record three years back lies before From, so it stays out until a test moves From
        /// further back. The Income record stays out of the totals unless miShowIncome is on.
        /// </summary>
        public ReportFormTests()
        {
            // Reset deletes the repository, so it must run before the records are written.
            TestFiles.Reset();
            TestFiles.WriteRepository(
                TestFiles.Record(Today.AddYears(-3), "Food", "Groceries", "99", "out of range"),
                TestFiles.Record(LastNewYearsEve, "Food", "Groceries", "7", "milk"),
                TestFiles.Record(Today, "Food", "Restaurant", "25.5", "pizza dinner"),
                TestFiles.Record(Today, "Food", "Groceries", "3", "bread"),
                TestFiles.Record(Today, "Transport", "Fuel", "40", "car fuel"),
                TestFiles.Record(Today, "Income", "Salary", "1000", "pay"));

            // The From date is moved back before Show.
            report = TestFiles.OpenReport();
            lvResults = TestFiles.Get<ListView>(report, "lvResults");
            // With From on last New Year's Eve, Food holds milk 7, pizza 25.5 and bread 3, which
            // is 35.50.
            TestFiles.Get<DateTimePicker>(report, "dtpFrom").Value = LastNewYearsEve;
            TestFiles.Get<Button>(report, "btnShow").PerformClick();
        }

        /// <summary>
        /// The rows as "text=amount": those of types, subtypes or entries sorted, then the totals.
        /// </summary>
        private List<string> Rows()
        {
            // Rows with a Tag are sorted as text, so the checks don't depend on the current sort
            // order. Rows without a Tag keep their list order at the end, for example Food=35.50,
            // Transport=40.00, Total=75.50.
            List<string> rows = new List<string>();
            List<string> totals = new List<string>();
            foreach (ListViewItem item in lvResults.Items)
                (item.Tag != null ? rows : totals).Add(item.Text + "=" + item.SubItems[1].Text);
            rows.Sort();
            rows.AddRange(totals);
            return rows;
        }

        private void Activate(string text)
        {
            foreach (ListViewItem item in lvResults.Items)
            {
                // Entry rows are matched by their Expense notes as well as their text, so a test
                // can name an entry such as "milk".
                if (item.Text == text || (item.Tag is Expense && ((Expense)item.Tag).Notes == text))
                {
                    // The row is selected and focused as a click would leave it, and then the
                    // private activate handler is called directly.
                    item.Selected = true;
                    item.Focused = true;
                    TestFiles.Call(report, "lvResults_ItemActivate", lvResults, EventArgs.Empty);
                    return;
                }
            }
            // If no row matches, the test fails here and the message names the missing text.
            throw new InvalidOperationException("No row " + text);
        }

        private static void Click(object owner, string menuItem)
        {
            TestFiles.Get<MenuItem>(owner, menuItem).PerformClick();
        }

        private static Button BoxButton(TextPickerBox box, string text)
        {
            foreach (Control c in box.Controls)
                if (c.Text == text)
                    return (Button)c;
            // Returns null if no child has this text, so a PerformClick on the result then throws.
            return null;
        }

        [Fact]
        public void Report_ListsTotalsPerTypeAndDrillsDownToTheNotes()
        {
            Assert.Equal(new[] { "Food=35.50", "Transport=40.00", "Total=75.50" }, Rows().ToArray());
            // The item at index 2 of the list must be drawn in red.
            Assert.Equal(Color.Red, lvResults.Items[2].ForeColor);

            Activate("Food");
            Assert.Equal("Item Subtype", lvResults.Columns[0].Text);
            // Groceries is milk 7 plus bread 3, which is 10.00.
            Assert.Equal(new[] { "Groceries=10.00", "Restaurant=25.50", "Total=35.50" }, Rows().ToArray());

            Activate("Groceries");
            Assert.Equal("Entry Date", lvResults.Columns[0].Text);
            // Only milk and bread fall in the range, so there are two entry rows.
            Assert.Equal(2, lvResults.Items.Count);

            // Up goes back one level, to Groceries, Restaurant and Total.
            Click(report, "menuItemUp");
            Assert.Equal(3, lvResults.Items.Count);
            Activate("Groceries");

            // The entry's notes appear in the details panel, and OK hides the panel again.
            Activate("milk");
            Panel details = TestFiles.Get<Panel>(report, "pnlInfoBorder");
            Assert.True(details.Visible);
            Assert.Equal("milk", TestFiles.Get<Label>(report, "lblInfo").Text);
            TestFiles.Get<Button>(report, "btnOk").PerformClick();
            Assert.False(details.Visible);
        }

        [Fact]
        public void Show_ForNewDatesStartsAgainAtTheTypeLevelAndLeavesNoRowsIfTheLoadFails()
        {
            DateTimePicker dtpFrom = TestFiles.Get<DateTimePicker>(report, "dtpFrom");
            Activate("Food");
            Activate("Groceries");
            // Four years back takes in the 99 record, so Groceries is 99 + 7 + 3 = 109.00 and the
            // total is 109 + 25.5 = 134.50.
            dtpFrom.Value = Today.AddYears(-4);
            TestFiles.Get<Button>(report, "btnShow").PerformClick();
            // A new Show returns to the type level, with Up and Delete disabled and no context
            // menu.
            Assert.Equal("Item Type", lvResults.Columns[0].Text);
            Assert.False(TestFiles.Get<MenuItem>(report, "menuItemUp").Enabled);
            Assert.False(TestFiles.Get<MenuItem>(report, "miDelete").Enabled);
            Assert.Null(lvResults.ContextMenu);
            Activate("Food");
            Assert.Equal(new[] { "Groceries=109.00", "Restaurant=25.50", "Total=134.50" }, Rows().ToArray());

            string[] records = TestFiles.ReadRepository();
            // The line can't be read as a record, so Show raises an error box. AnswerMessageBox
            // closes that box, and the list is left empty.
            TestFiles.WriteRepository("not a record");
            dtpFrom.Value = Today;
            TestFiles.AnswerMessageBox(() => TestFiles.Get<Button>(report, "btnShow").PerformClick());
            Assert.Empty(lvResults.Items);

            // From is now Today, so milk drops out: Food is 25.5 + 3 = 28.50 and the total is
            // 68.50.
            TestFiles.WriteRepository(records);
            TestFiles.Get<Button>(report, "btnShow").PerformClick();
            Assert.Equal(new[] { "Food=28.50", "Transport=40.00", "Total=68.50" }, Rows().ToArray());
        }

        [Fact]
        public void Sorting_ByTextDateOrAmountAndAgainReverses()
        {
            // Each click toggles the header between hidden and clickable.
            Click(report, "miShowHeader");
            Assert.Equal(ColumnHeaderStyle.None, lvResults.HeaderStyle);
            Click(report, "miShowHeader");
            Assert.Equal(ColumnHeaderStyle.Clickable, lvResults.HeaderStyle);

            TestFiles.Call(report, "lvResults_ColumnClick", lvResults, new ColumnClickEventArgs(1));
            // The direction is read after the click, so the test holds whichever way the form
            // starts. Food at 35.50 is below Transport at 40, so ascending puts Food first.
            bool amountAscending = TestFiles.Get<bool>(report, "column1Asc");
            Assert.Equal(amountAscending ? "Food" : "Transport", lvResults.Items[0].Text);
            // A second click on the same column reverses the order.
            TestFiles.Call(report, "lvResults_ColumnClick", lvResults, new ColumnClickEventArgs(1));
            Assert.Equal(amountAscending ? "Transport" : "Food", lvResults.Items[0].Text);

            TestFiles.Call(report, "lvResults_ColumnClick", lvResults, new ColumnClickEventArgs(0));
            bool textAscending = TestFiles.Get<bool>(report, "column0Asc");
            Assert.Equal(textAscending ? "Food" : "Transport", lvResults.Items[0].Text);

            // Entry rows sort by their date, not by its text.
            Activate("Food");
            Activate("Groceries");
            // Milk's date comes first in the order named by column0Asc, and one more click turns
            // it around.
            DateTime first = ((Expense)lvResults.Items[0].Tag).Date;
            Assert.Equal(textAscending ? LastNewYearsEve : Today, first);
            TestFiles.Call(report, "lvResults_ColumnClick", lvResults, new ColumnClickEventArgs(0));
            Assert.Equal(textAscending ? Today : LastNewYearsEve, ((Expense)lvResults.Items[0].Tag).Date);
        }

        [Fact]
        public void ShowIncome_AddsIncomeAndSavingsRows()
        {
            Click(report, "miShowIncome");
            try
            {
                // Income uses a group separator. Savings is 1000 - 75.50 = 924.50.
                Assert.Equal(new[] { "Food=35.50", "Transport=40.00", "Expenses=75.50", "Income=1,000.00", "Savings=924.50" },
                    Rows().ToArray());
            }
            finally
            {
                // This second click runs even when the assertion fails, and it takes away the
                // Income and Savings rows again.
                Click(report, "miShowIncome");
            }
            Assert.Equal(3, lvResults.Items.Count);
        }

        [Fact]
        public void Filter_KeepsOnlyTheEntriesWhoseNotesHoldTheKeyword()
        {
            TextPickerBox filterBox = TestFiles.Get<TextPickerBox>(report, "filterBox");
            Click(report, "miFilter");
            Assert.True(filterBox.Visible);
            Assert.Contains(filterBox.Controls[0].Text, "Type a keyword:");

            filterBox.Text = "zzz";
            // Cancel leaves the list unfiltered, with its three rows.
            BoxButton(filterBox, "Cancel").PerformClick();
            Assert.False(filterBox.Visible);
            Assert.Equal(3, lvResults.Items.Count);

            Click(report, "miFilter");
            filterBox.Text = "i";
            // The notes holding "i" are "milk" (7) and "pizza dinner" (25.5), so only Food
            // remains, at 32.50.
            BoxButton(filterBox, "Ok").PerformClick();
            Assert.Equal(new[] { "Food=32.50", "Total=32.50" }, Rows().ToArray());
            Activate("Food");
            Assert.Equal(new[] { "Groceries=7.00", "Restaurant=25.50", "Total=32.50" }, Rows().ToArray());

            Click(report, "miFilter");
            filterBox.Text = string.Empty;
            BoxButton(filterBox, "Ok").PerformClick();
            // An empty keyword brings back every entry. Sorted, index 2 is the total, which is
            // 35.50 again.
            Assert.Equal("Total=35.50", Rows()[2]);
        }

        [Fact]
        public void Delete_TheDataFileLosesTheEntryWhenTheReportLosesFocus()
        {
            Activate("Food");
            Activate("Groceries");
            // Milk can be the first or the second entry row, depending on the current sort.
            Expense milk = (Expense)lvResults.Items[0].Tag;
            if (milk.Notes != "milk")
                milk = (Expense)lvResults.Items[1].Tag;
            // What Delete does once confirmed: the confirmation box itself is not shown here.
            TestFiles.Get<List<Expense>>(report, "itemsToDelete").Add(milk);

            // The confirmation box deactivates the report too, which must not write yet.
            TestFiles.Set(report, "suppressDeactivate", true);
            TestFiles.Call(report, "FrmReport_Deactivate", report, EventArgs.Empty);
            // While suppressDeactivate is set, the file still holds all six lines.
            Assert.Equal(6, TestFiles.ReadRepository().Length);

            TestFiles.Set(report, "suppressDeactivate", false);
            TestFiles.Call(report, "FrmReport_Deactivate", report, EventArgs.Empty);
            string[] lines = TestFiles.ReadRepository();
            // Milk is gone, and the out-of-range record is still on the first line.
            Assert.Equal(5, lines.Length);
            Assert.DoesNotContain(lines, l => l.EndsWith("\tmilk"));
            Assert.EndsWith("\tout of range", lines[0]);

            // The entries still listed follow their lines, so a Modify now writes the right one.
            Activate("bread");
            // Bread moved up from index 3 to index 2, and the modify must write it there, with car
            // fuel still following.
            TestFiles.Get<Button>(report, "btnOk").PerformClick();
            Click(report, "miModify");
            TestFiles.Get<NumberTextBox>(FormUtils.ExpenseForm, "tbAmount").Text = "4.5";
            TestFiles.Get<Button>(FormUtils.ExpenseForm, "btnAdd").PerformClick();
            lines = TestFiles.ReadRepository();
            Assert.Equal(TestFiles.Record(Today, "Food", "Groceries", "4.5", "bread"), lines[2]);
            Assert.EndsWith("\tcar fuel", lines[3]);
        }

        [Fact]
        public void Modify_WritesTheEntryAndReturnsToTheReport()
        {
            Activate("Food");
            Activate("Groceries");
            Activate("bread");
            TestFiles.Get<Button>(report, "btnOk").PerformClick();

            Click(report, "miModify");
            FrmExpense form = FormUtils.ExpenseForm;
            Assert.True(form.Visible);
            Button btnAdd = TestFiles.Get<Button>(form, "btnAdd");
            Assert.Equal("Modify", btnAdd.Text);
            ComboBox cbSubtype = TestFiles.Get<ComboBox>(form, "cbSubtype");
            Assert.Equal(@"Food\Groceries", cbSubtype.SelectedItem);
            NumberTextBox tbAmount = TestFiles.Get<NumberTextBox>(form, "tbAmount");
            // The amount is shown with two decimals.
            Assert.Equal("3.00", tbAmount.Text);

            tbAmount.Text = "4.5";
            cbSubtype.SelectedItem = @"Transport\Fuel";
            btnAdd.PerformClick();

            Assert.True(report.Visible);
            Assert.Equal("Add", btnAdd.Text);
            // Bread was on line index 3 at the start, and it is rewritten there under its new type
            // and amount.
            Assert.Equal(TestFiles.Record(Today, "Transport", "Fuel", "4.5", "bread"), TestFiles.ReadRepository()[3]);
            // The Activated handler is called directly to refresh the list. At the type level,
            // Transport would be 40 + 4.5 = 44.50, and that text contains "4.50".
            TestFiles.Call(report, "FrmReport_Activated", report, EventArgs.Empty);
            Assert.Contains("4.50", Rows()[0] + Rows()[1]);
        }

        [Fact]
        public void Export_WritesTheShownEntriesAsCsvOrAsASummary()
        {
            Click(report, "miFilter");
            TestFiles.Get<TextPickerBox>(report, "filterBox").Text = "i";
            // The filter "i" leaves milk and pizza, which is 7 + 25.5 = 32.50.
            BoxButton(TestFiles.Get<TextPickerBox>(report, "filterBox"), "Ok").PerformClick();
            // What Export does once a file is chosen: the file dialog itself is not shown here.
            List<Expense> shown = (List<Expense>)TestFiles.Call(report, "BuildExportList");
            DateTime from = TestFiles.Get<DateTimePicker>(report, "dtpFrom").Value;
            DateTime to = TestFiles.Get<DateTimePicker>(report, "dtpTo").Value;
            string csv = Path.Combine(FileSystem.AppFolderPath, "export.csv");
            string txt = Path.Combine(FileSystem.AppFolderPath, "export.txt");

            IO.ExportExpenses(from, to, shown, csv);
            IO.ExportExpenses(from, to, shown, txt);

            string[] csvLines = File.ReadAllLines(csv);
            Assert.Equal("Date,Category,Subcategory,Amount,Notes", csvLines[0]);
            // The file holds a header line plus the two filtered entries.
            Assert.Equal(3, csvLines.Length);
            string summary = File.ReadAllText(txt);
            Assert.Contains("Total Expenses                      32.50", summary);
            // The summary has no Income section.
            Assert.DoesNotContain("Income", summary);
        }
    }
}
