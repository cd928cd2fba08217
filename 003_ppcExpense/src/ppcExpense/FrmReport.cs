/*
 * Loads the expenses of a date range and shows them in a list that drills down through three
 * levels: subtotals per type, subtotals per subtype of one type, then the single entries of one
 * type and subtype. The list loaded by btnShow_Click is the shared state that every rebind reads.
 * The drill level and the last chosen type and subtype tell RebindListViewData which binder to run
 * again after a sort, filter or income toggle. Deletes are queued and written only when the form
 * deactivates, after which the ids of the remaining entries are shifted. Layout is recomputed on
 * resize for portrait, landscape or square screens, with every coordinate multiplied by integer
 * scale factors.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using ppcExpense.Controls;
using Entities;
using Logic;
using Utils;

namespace ppcExpense
{
    /// <summary>
    /// Summary description for FrmReport.
    /// </summary>
    public class FrmReport : System.Windows.Forms.Form
    {
        /// <summary>
        /// Initializes the report form
        /// </summary>
        public FrmReport()
        {
            //
            // Required for Windows Form Designer support
            //
            itemsToDelete = new List<Expense>();
            // The filter box is created before InitializeComponent and gets this form as its
            // argument. Its Ok handler stores the typed text as the filter and rebinds; its Cancel
            // handler only hides the soft keyboard.
            filterBox = new TextPickerBox(this);
            filterBox.OnOk += new EventHandler(filterBox_OnOk);
            filterBox.OnCancel += new EventHandler(filterBox_OnCancel);

            // Controls exist only after this call, so the column setup and the menu wiring below
            // must follow it.
            InitializeComponent();

            // The casts truncate, so a factor of 1.5 becomes 1; with a factor of 2, a 72-pixel
            // button laid out as 72 * w becomes 144 wide.
            this.w = (int) FormUtils.ScaleFactor.Width;
            this.h = (int) FormUtils.ScaleFactor.Height;

            // Columns[1] must exist before UpdateAmountHeader or any binder runs, because those
            // index it directly.
            CreateListViewColumns();

            // The main-menu Modify and Delete items share their handlers with the context menu
            // items wired in InitializeComponent.
            miModify.Click += new EventHandler(menuItemModify_Click);
            miDelete.Click += new EventHandler(menuItemDelete_Click);

            // Makes the first Resize lay the form out even when its bounds already equal
            // prevBounds.
            this.forceResize = true;

            // On the desktop a label takes the tap that the device hands on to the form, so the
            // labels hand it on, in form coordinates.
            MouseEventHandler handOn = (s, e) => FrmReport_MouseDown(this, new MouseEventArgs(e.Button, e.Clicks, e.X + ((Control)s).Left, e.Y + ((Control)s).Top, e.Delta));
            // Example: a tap at (5, 3) inside a label whose Left and Top are (6, 8) reaches
            // FrmReport_MouseDown as (11, 11), which falls inside that label's Bounds.
            lblReportFrom.MouseDown += handOn;
            lblReportTo.MouseDown += handOn;
        }

        /// <summary>
        /// Reset form to initial state
        /// </summary>
        public void ResetForm()
        {
            // Must run before menuItemUp is disabled below, because EnableBgControls(true) turns
            // menuItemUp back on.
            HideExpenseDetails();
            // A null filter makes VerifyExpenseFilter pass every expense.
            this.filterCriteria = null;
            dtpFrom.Value = DateTime.Now;
            dtpTo.Value = DateTime.Now;
            lvResults.Items.Clear();
            // Re-reads the base currency name into the amount column header in case it changed
            // while the form was away.
            UpdateAmountHeader();
            
            //Close expanded form elements
            lvResults.ContextMenu = null;
            miModify.Enabled = false;
            miDelete.Enabled = false;
            menuItemUp.Enabled = false;

            lblInfo.Text = string.Empty;

            // Because latestExpenseList is cleared just below, the next Show still loads even
            // though these dates match the pickers.
            lastSelectedDateFrom = dtpFrom.Value;
            lastSelectedDateTo = dtpTo.Value;
            latestExpenseList = null;
            // Level 0 is the per-type summary; levels 1 and 2 are set only by
            // lvResults_ItemActivate.
            detailsLevel = 0;
        }

        #region ListView methods

        /// <summary>
        /// Creates 2 columns in the listview control
        /// </summary>
        private void CreateListViewColumns()
        {
            // Clearing first keeps repeated calls from stacking extra columns.
            lvResults.Columns.Clear();

            ColumnHeader column1 = new ColumnHeader();
            column1.Text = "Item Type";
            // Half of the client width, e.g. 120 pixels for a list 240 wide.
            column1.Width = lvResults.ClientSize.Width / 2;
            lvResults.Columns.Add(column1);

            ColumnHeader column2 = new ColumnHeader();
            column2.Text = Cache.Instance.BaseCurrency.Name;
            column2.TextAlign = HorizontalAlignment.Right;
            // A width of -2 asks the list view to size the column to its header, which for the
            // last column takes up the remaining width.
            column2.Width = -2;
            lvResults.Columns.Add(column2);
        }

        /// <summary>
        /// Adjust the size of the listview columns
        /// </summary>
        private void UpdateListViewColumnsSize()
        {
            // Skips the resize unless exactly the two columns from CreateListViewColumns exist.
            if (lvResults.Columns.Count == 2)
            {
                ColumnHeader column1 = lvResults.Columns[0];
                column1.Width = lvResults.ClientSize.Width / 2;

                ColumnHeader column2 = lvResults.Columns[1];
                column2.Width = -2;
            }
        }

        /// <summary>
        /// Updates the amount header text
        /// </summary>
        private void UpdateAmountHeader()
        {
            // Indexes the second column directly, so this must not run before
            // CreateListViewColumns.
            ColumnHeader column2 = lvResults.Columns[1];
            column2.Width = -2;
            column2.Text = Cache.Instance.BaseCurrency.Name;
        }

        /// <summary>
        /// Sorts the provided list
        /// </summary>
        /// <param name="items">List to sort</param>
        private void SortListViewItems(List<ListViewItem> items)
        {
            // A null or empty list has nothing to order.
            if (items == null || items.Count == 0)
                return;

            // sortByColumn and the two direction flags are changed only by lvResults_ColumnClick;
            // the default is amount ascending.
            switch (sortByColumn)
            {
                case 0:
                    // Column 0 holds names at levels 0 and 1 but short dates at level 2, so the
                    // first item alone decides how the whole list is compared.
                    bool isDateCol = false;
                    try
                    {
                        DateTime.Parse(items[0].Text);
                        isDateCol = true;
                    }
                    catch
                    { }

                    if (isDateCol)
                    {
                        // column0Asc picks the direction for whichever comparer the date test
                        // chose.
                        if (column0Asc)
                            items.Sort(FrmReport.ListViewItemComparer.DateAsc);
                        else
                            items.Sort(FrmReport.ListViewItemComparer.DateDesc);
                    }
                    else
                    {
                        if (column0Asc)
                            items.Sort(FrmReport.ListViewItemComparer.TextAsc);
                        else
                            items.Sort(FrmReport.ListViewItemComparer.TextDesc);
                    }

                    break;
                case 1:
                    if (column1Asc)
                        items.Sort(FrmReport.ListViewItemComparer.AmountAsc);
                    else
                        items.Sort(FrmReport.ListViewItemComparer.AmountDesc);
                    break;
            }
        }

        /// <summary>
        /// Comparison methods passed to List.Sort; a null item sorts before any non-null one in the
        /// ascending forms.
        /// </summary>
        private static class ListViewItemComparer
        {
            public static int AmountAsc(ListViewItem x, ListViewItem y)
            {
                if (x == null)
                {
                    if (y == null)
                        return 0;
                    else
                        return -1;
                }

                if (y == null)
                    return 1;

                // The first item's Tag decides the kind for both items: entry rows carry an
                // Expense and subtotal rows a boxed double. Each binder fills a list with only one
                // kind.
                if (x.Tag is Expense)
                {
                    Expense exX = (Expense)x.Tag;
                    Expense exY = (Expense)y.Tag;
                    return exX.Amount.CompareTo(exY.Amount);
                }
                else
                    return ((double)x.Tag).CompareTo((double)y.Tag);
            }

            public static int AmountDesc(ListViewItem x, ListViewItem y)
            {
                // Negating the ascending result reverses the order, so nulls end up last.
                return -1 * AmountAsc(x, y);
            }

            public static int TextAsc(ListViewItem x, ListViewItem y)
            {
                if (x == null)
                {
                    if (y == null)
                        return 0;
                    else
                        return -1;
                }

                if (y == null)
                    return 1;

                // String.CompareTo compares by the current culture, so name order follows the
                // device's culture rules.
                return x.Text.CompareTo(y.Text);
            }

            public static int TextDesc(ListViewItem x, ListViewItem y)
            {
                return -1 * TextAsc(x, y);
            }

            public static int DateAsc(ListViewItem x, ListViewItem y)
            {
                if (x == null)
                {
                    if (y == null)
                        return 0;
                    else
                        return -1;
                }

                if (y == null)
                    return 1;

                // Parses with the current culture, matching the ToShortDateString text written by
                // the entry binder.
                DateTime dateX = DateTime.Parse(x.Text);
                DateTime dateY = DateTime.Parse(y.Text);
                return dateX.CompareTo(dateY);
            }

            public static int DateDesc(ListViewItem x, ListViewItem y)
            {
                return -1 * DateAsc(x, y);
            }
        }

        /// <summary>
        /// Creates and binds items to the listview
        /// Only displays items that passed the filter test
        /// Also creates local, sorted list of items to display
        /// </summary>
        /// <param name="expenses">Expenses to display</param>
        private void BindListViewItems(List<Expense> expenses)
        {
            // Before any Show the list is null, and the rows already shown are left untouched.
            if (expenses == null) return;

            double total = 0;
            
            // Only expenses that pass the keyword filter count toward the subtotals.
            Dictionary<string, double> subTotals = ComputeSubTotals(expenses);

            //create list of items to use
            List<ListViewItem> items = new List<ListViewItem>();
            // Old rows are removed before the new ones are added so levels never mix.
            lvResults.Items.Clear();
            foreach (KeyValuePair<string, double> subTotal in subTotals)
            {
                //skip income type expenses
                if (subTotal.Key == "Income") continue;

                // Each non-Income type becomes one row; its subtotal also feeds the running total.
                ListViewItem item = new ListViewItem();
                item.Text = subTotal.Key;
                item.SubItems.Add(string.Format("{0:N}", subTotal.Value));
                // The raw subtotal goes in Tag so AmountAsc can sort numerically rather than by
                // the formatted text.
                item.Tag = subTotal.Value;
                items.Add(item);
                // Example: Food 30, Rent 100 and Income 500 give rows Food and Rent with a total
                // of 130; with showIncome on, Income 500 and Savings 370 follow.
                total += subTotal.Value;
            }
            // Sorting happens before the summary rows are appended, so Total, Income and Savings
            // stay at the bottom in every sort order.
            SortListViewItems(items);

            //bind lv items
            foreach (ListViewItem item in items)
            {
                lvResults.Items.Add(item);
            }         
            ListViewItem totalItem = new ListViewItem();
            // lvResults_ItemActivate ignores taps on rows colored Red or Green, so these colors
            // mark the summary rows.
            totalItem.ForeColor = Color.Red;
            // Labeled Expenses when Income and Savings rows follow it, otherwise Total.
            totalItem.Text = this.showIncome ? "Expenses" : "Total";
            totalItem.SubItems.Add(string.Format("{0:N}", total));
            lvResults.Items.Add(totalItem);

            //compute savings
            if (showIncome)
            {
                // A range with no Income entries counts as zero income.
                double income = subTotals.ContainsKey("Income") ? subTotals["Income"] : 0;
                ListViewItem incomeItem = new ListViewItem();
                incomeItem.ForeColor = Color.DarkBlue;
                incomeItem.Text = "Income";
                incomeItem.SubItems.Add(string.Format("{0:N}", income));
                lvResults.Items.Add(incomeItem);

                // Savings goes negative when expenses exceed income, e.g. 500 - 620 = -120.
                double savings = income - total; 
                ListViewItem savingsItem = new ListViewItem();
                savingsItem.ForeColor = Color.Green;
                savingsItem.Text = "Savings";
                savingsItem.SubItems.Add(string.Format("{0:N}", savings));
                lvResults.Items.Add(savingsItem);
            }
        }

        /// <summary>
        /// Computes sub-totals (amounts for expense types)
        /// Only computes for the items that passed the filter test
        /// </summary>
        /// <param name="expenses">Expense items to verify</param>
        private Dictionary<string, double> ComputeSubTotals(List<Expense> expenses)
        {
            // Keys are expense types, and each value is the sum of Amount over the filtered
            // expenses of that type.
            Dictionary<string, double> subTotals = new Dictionary<string, double>();

            foreach (Expense ex in expenses)
            {
                if (VerifyExpenseFilter(ex))
                {
                    // The first expense of a type seeds its entry and later ones add to it.
                    if (subTotals.ContainsKey(ex.Type))
                        subTotals[ex.Type] += ex.Amount;
                    else
                        subTotals[ex.Type] = ex.Amount;
                }
            }

            return subTotals;
        }

        /// <summary>
        /// Creates and binds items for the selected listview item with the specified expense type/subtype
        /// </summary>
        /// <param name="selectedType">Expense type</param>
        /// <param name="selectedSubtype">Expense subtype</param>
        private void BindListViewItemDetails(string selectedType, string selectedSubtype)
        {
            // Both names are needed; without them the current rows stay as they are.
            if (string.IsNullOrEmpty(selectedType) || string.IsNullOrEmpty(selectedSubtype)) return;
            
            // Remembered so RebindListViewData can rebuild this level after a sort or filter
            // change.
            this.lastSelectedExpenseSubtype = selectedSubtype;
            lvResults.Items.Clear();

            List<ListViewItem> items = new List<ListViewItem>();

            // Reads the list loaded by Show, so this level is reachable only after a successful
            // load.
            for (int i = 0; i < latestExpenseList.Count; i++)
            {
                Expense ex = latestExpenseList[i];
                if (ex.Type != selectedType || ex.SubType != selectedSubtype)
                    continue;

                if (VerifyExpenseFilter(ex))
                {
                    ListViewItem item = new ListViewItem();
                    // Short-date text lets SortListViewItems detect a date column at this level.
                    item.Text = ex.Date.ToShortDateString();
                    item.SubItems.Add(string.Format("{0:N}", ex.Amount));
                    // The Expense object itself is the Tag, which the details panel, Modify,
                    // Delete and RefreshSelectedItem read.
                    item.Tag = ex;
                    items.Add(item);
                }
            }

            SortListViewItems(items);

            foreach (ListViewItem item in items)
            {
                lvResults.Items.Add(item);
            }
        }

        /// <summary>
        /// Creates and binds items for the selected listview item
        /// </summary>
        /// <param name="selectedType">Selected expense type</param>
        private void BindListViewItemDetails(string selectedType)
        {
            // Without a type name the current rows stay as they are.
            if (string.IsNullOrEmpty(selectedType)) return;
            
            double total = 0;
            // Kept for Move UP, the level-2 drill and RebindListViewData.
            lastSelectedExpenseType = selectedType;

            Dictionary<string, double> subTotals = new Dictionary<string, double>();

            // One pass over the loaded list builds the subtype subtotals and the type total
            // together.
            foreach (Expense ex in latestExpenseList)
            {
                if (ex.Type != selectedType)
                    continue;

                if (VerifyExpenseFilter(ex))
                {
                    //build list of subtotals for items that match the criteria
                    if (subTotals.ContainsKey(ex.SubType))
                        subTotals[ex.SubType] += ex.Amount;
                    else
                        subTotals[ex.SubType] = ex.Amount;
                    
                    // The total equals the sum of the subtype rows, e.g. Taxi 12 + Bus 3 gives 15.
                    total += ex.Amount;
                }
            }

            //create list of items to use
            List<ListViewItem> items = new List<ListViewItem>();
            lvResults.Items.Clear();
            foreach (KeyValuePair<string, double> subTotal in subTotals)
            {
                ListViewItem item = new ListViewItem();
                item.Text = subTotal.Key;
                item.SubItems.Add(string.Format("{0:N}", subTotal.Value));
                item.Tag = subTotal.Value;
                items.Add(item);
            }
            // Sorted before the Total row is added so it stays last.
            SortListViewItems(items);

            //bind lv items
            foreach (ListViewItem item in items)
            {
                lvResults.Items.Add(item);
            }
            ListViewItem totalItem = new ListViewItem();
            totalItem.ForeColor = Color.Red;
            // No Income or Savings rows exist at this level, so the label is always Total.
            totalItem.Text = "Total";
            totalItem.SubItems.Add(string.Format("{0:N}", total));
            lvResults.Items.Add(totalItem);
        }
        #endregion

        #region Expense details related methods

        /// <summary>
        /// Shows the specified details
        /// </summary>
        /// <param name="text">Text to display</param>
        private void ShowExpenseDetails( string text)
        {
            // Entries with empty notes still open the panel, showing a placeholder.
            if (string.IsNullOrEmpty(text))
                text = "No details for this item";

            // Doubling the ampersand makes it show as itself rather than act as a mnemonic marker.
            lblInfo.Text = text.Replace("&", "&&");
            
            pnlInfoBorder.Visible = true;
            // Disables everything behind the panel, so only its Ok button can close it.
            EnableBgControls(false);
        }

        /// <summary>
        /// Hides the expense details panel
        /// </summary>
        private void HideExpenseDetails()
        {
            // Re-enabling before hiding and focusing returns input to the list.
            EnableBgControls(true);
            pnlInfoBorder.Visible = false;
            lvResults.Focus();
        }

        /// <summary>
        /// Sets the Enabled state for all form controls
        /// </summary>
        /// <param name="state">True to enable, false to disable</param>
        private void EnableBgControls(bool state)
        {
            // Enabling also turns on menuItemUp at any level; ResetForm turns it off again after
            // calling HideExpenseDetails.
            lblReportFrom.Enabled = state;
            lblReportTo.Enabled = state;
            dtpFrom.Enabled = state;
            dtpTo.Enabled = state;
            btnBack.Enabled = state;
            btnShow.Enabled = state;
            btnStatistic.Enabled = state;
            lvResults.Enabled = state;
            menuItemUp.Enabled = state;
            menuItemMenu.Enabled = state;
        }

        /// <summary>
        /// Refreshes the selected item in the items list, if it was modified
        /// </summary>
        private void RefreshSelectedItem()
        {
            // Nothing to refresh when no row has focus.
            if (lvResults.FocusedItem != null)
            {
                Expense selectedItem = lvResults.FocusedItem.Tag as Expense;
                int selectedItemIndex = lvResults.FocusedItem.Index;
                if (selectedItem != null)
                {
                    // Reads the Tag's current Date and Amount, so changes made to that Expense
                    // object while the form was away show in the row.
                    lvResults.Items[selectedItemIndex].SubItems[0].Text = selectedItem.Date.ToShortDateString();
                    lvResults.Items[selectedItemIndex].SubItems[1].Text = string.Format("{0:N}", selectedItem.Amount);

                    // Only the date parts are compared. An entry moved outside the loaded range is
                    // dropped from latestExpenseList, so the next rebind or Move UP leaves it out,
                    // but its row stays until then.
                    if (selectedItem.Date.Date.CompareTo(this.lastSelectedDateFrom.Date) < 0 ||
                        selectedItem.Date.Date.CompareTo(this.lastSelectedDateTo.Date) > 0)
                    {
                        this.latestExpenseList.Remove(selectedItem);
                    }
                }
            }
        }
        #endregion

        #region Controls display related methods
        /// <summary>
        /// Update controls layout for a Landscape display mode
        /// </summary>
        private void DisplayInLandscapeMode()
        {
            //auxiliary info panel
            pnlInfoBorder.Size = new Size(194 * w, 126 * h);
            // Centers the details panel, e.g. a client 320 wide and a panel 194 wide give x = 63.
            pnlInfoBorder.Location = new Point((this.ClientRectangle.Width - pnlInfoBorder.Width) / 2,
                                               (this.ClientRectangle.Height - pnlInfoBorder.Height) / 2);

            pnlInfo.Location = new Point(1 * w, 1 * h);
            pnlInfo.Size = new Size(192 * w, 124 * h);

            lblExpenseDetails.Location = new Point(3 * w, 4 * h);
            lblExpenseDetails.Size = new Size(186 * w, 20 * h);
            lblInfo.Location = new Point(-1 * w, 28 * h);
            lblInfo.Size = new Size(186 * w, 52 * h);
            btnOk.Location = new Point(60 * w, 87 * h);
            btnOk.Size = new Size(72 * w, 28 * h);

            //LVResults
            btnStatistic.Location = new Point(66 * w, 89 * h);
            btnStatistic.Size = new Size(58 * w, 25 * h);
            //
            btnShow.Location = new Point(34 * w, 120 * h);
            btnShow.Size = new Size(58 * w, 25 * h);
            //
            btnBack.Location = new Point(3 * w, 89 * h);
            btnBack.Size = new Size(58 * w, 25 * h);
            //
            lvResults.Location = new Point(128 * w, (3 - 4) * h);
            lvResults.Size = new Size(this.ClientRectangle.Width - lvResults.Location.X, (194 - 4) * h);
            //
            dtpTo.Location = new Point(3 * w, 61 * h);
            dtpTo.Size = new Size(121 * w, 22 * h);
            //
            dtpFrom.Location = new Point(3 * w, 20 * h);
            dtpFrom.Size = new Size(121 * w, 22 * h);
            //
            lblReportTo.Location = new Point(3 * w, 45 * h);
            lblReportTo.Size = new Size(80 * w, 20 * h);
            lblReportTo.TextAlign = ContentAlignment.TopLeft;
            //
            lblReportFrom.Location = new Point(3 * w, 4 * h);
            lblReportFrom.Size = new Size(80 * w, 20 * h);
            lblReportFrom.TextAlign = ContentAlignment.TopLeft;

            // The filter box is centered horizontally near the top in landscape.
            filterBox.Location = new Point((this.ClientRectangle.Width - filterBox.Width) / 2, 10 * h);            
        }

        /// <summary>
        /// Update controls layout for a Portrait display mode
        /// </summary>
        private void DisplayInPortraitMode()
        {
            //LVResults
            lblReportFrom.Location = new Point(6 * w, 8 * h);
            lblReportFrom.Size = new Size(80 * w, 20 * h);
            lblReportFrom.TextAlign = ContentAlignment.TopRight;
            //
            lblReportTo.Location = new Point(6 * w, 36 * h);
            lblReportTo.Size = new Size(80 * w, 20 * h);
            lblReportTo.TextAlign = ContentAlignment.TopRight;
            //
            dtpFrom.Location = new Point(92 * w, 5 * h);
            dtpFrom.Size = new Size(142 * w, 22 * h);
            //
            dtpTo.Location = new Point(92 * w, 33 * h);
            dtpTo.Size = new Size(142 * w, 22 * h);
            //
            lvResults.FullRowSelect = true;
            lvResults.Location = new Point(0, 97 * h);
            // The list runs to the bottom of the client area plus h, e.g. 268 - 97 + 1 = 172, the
            // designer height.
            lvResults.Size = new Size(240 * w, this.ClientRectangle.Height - lvResults.Location.Y + h);
            //
            btnStatistic.Location = new Point(162 * w, 61 * h);
            btnStatistic.Size = new Size(72 * w, 30 * h);
            //
            btnShow.Location = new Point(84 * w, 61 * h);
            btnShow.Size = new Size(72 * w, 30 * h);
            //
            btnBack.Location = new Point(6 * w, 61 * h);
            btnBack.Size = new Size(72 * w, 30 * h);

            //auxiliary info panel
            pnlInfo.Location = new Point(1 * w, 1 * h);
            pnlInfo.Size = new Size(192 * w, 124 * h);

            lblExpenseDetails.Location = new Point(3 * w, 4 * h);
            lblExpenseDetails.Size = new Size(186 * w, 20 * h);
            lblInfo.Location = new Point(3 * w, 28 * h);
            lblInfo.Size = new Size(186 * w, 52 * h);
            btnOk.Location = new Point(60 * w, 87 * h);
            btnOk.Size = new Size(72 * w, 28 * h);

            pnlInfoBorder.Size = new Size(194 * w, 126 * h);
            pnlInfoBorder.Location = new Point((this.ClientRectangle.Width - pnlInfoBorder.Width) / 2,
                                               (this.ClientRectangle.Height - pnlInfoBorder.Height) / 2);

            // In portrait the filter box sits lower, at 40 * h.
            filterBox.Location = new Point((this.ClientRectangle.Width - filterBox.Width) / 2, 40 * h);
        }
        #endregion

        /// <summary>
        /// Verifies if the supplied expense item passed the active filter test
        /// </summary>
        /// <param name="expense">Item to verify</param>
        /// <returns>True on success, false otherwise</returns>
        private bool VerifyExpenseFilter(Expense expense)
        {
            // Passes everything when there is no filter. Otherwise it needs a case-sensitive
            // substring of Notes, so "taxi" matches "taxi home" but not "Taxi".
            if (expense != null && !string.IsNullOrEmpty(this.filterCriteria))
            {
                if (expense.Notes.IndexOf(this.filterCriteria) > -1)
                    return true;

                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Builds a full, filtered list to export
        /// </summary>
        /// <returns>List of filtered, complete expense items</returns>
        private List<Expense> BuildExportList()
        {
            // Exports the whole loaded range with the keyword filter applied, whatever drill level
            // is showing.
            List<Expense> exportList = new List<Expense>();

            if (this.latestExpenseList != null)
            {
                foreach (Expense ex in this.latestExpenseList)
                {
                    if (VerifyExpenseFilter(ex))
                        exportList.Add(ex);
                }
            }

            return exportList;
        }

        #region Form events
        
        private void FrmReport_Activated(object sender, EventArgs e)
        {
            // Hides the soft keyboard whenever the form comes back.
            inputPanel.Enabled = false;

            // Set by menuItemModify_Click, so the focused row is refreshed once after returning
            // from the expense form.
            if (this.modifyMode)
            {
                this.modifyMode = false;
                RefreshSelectedItem();
            }
        }

        private void FrmReport_Deactivate(object sender, EventArgs e)
        {            
            // suppressDeactivate is raised only while the delete confirmation is open, so that
            // dialog's own deactivation does not flush the queue.
            if (!this.suppressDeactivate && itemsToDelete.Count > 0)
            {
                try
                {
                    IO.DeleteExpenses(itemsToDelete);
                    // Ids are line numbers, so each listed entry moves up by the lines deleted
                    // before it, and a later Modify or Delete finds its own line.
                    if (latestExpenseList != null)
                    {
                        foreach (Expense ex in latestExpenseList)
                        {
                            int deletedBefore = 0;
                            foreach (Expense deleted in itemsToDelete)
                            {
                                // Example: deleting ids 3 and 7 turns id 9 into 7 and id 5 into 4,
                                // and leaves id 2 as it is.
                                if (deleted.Id < ex.Id) deletedBefore++;
                            }
                            ex.Id -= deletedBefore;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error deleting items!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    Logging.Write(ex);
                }

                // The queue is emptied even when the write failed, so failed deletes are not
                // retried.
                itemsToDelete.Clear();
            }            
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            FormUtils.PreviousForm(this);
        }

        private void btnShow_Click(object sender, EventArgs e)
        {
            // Reloads only when nothing is loaded or a picker changed; otherwise Show does nothing
            // and the current level and filter remain.
            if (latestExpenseList == null ||
                lastSelectedDateFrom.CompareTo(dtpFrom.Value) != 0 ||
                lastSelectedDateTo.CompareTo(dtpTo.Value) != 0)
            {
                // A fresh load drops the filter and goes back to the type summary with entry
                // actions disabled.
                this.filterCriteria = null;
                Cursor.Current = Cursors.WaitCursor;
                // BeginUpdate and EndUpdate sit outside the try, so the list is repainted even
                // when loading fails.
                lvResults.BeginUpdate();
                try
                {
                    detailsLevel = 0;
                    lvResults.Columns[0].Text = "Item Type";
                    lvResults.ContextMenu = null;
                    miModify.Enabled = false;
                    miDelete.Enabled = false;
                    menuItemUp.Enabled = false;

                    lastSelectedDateFrom = dtpFrom.Value;
                    lastSelectedDateTo = dtpTo.Value;
                    // If the load fails, no rows of the old range stay and the next Show loads again.
                    latestExpenseList = null;
                    lvResults.Items.Clear();
                    List<Expense> expenses = IO.GetExpenses(dtpFrom.Value, dtpTo.Value);
                    // Stored before binding so that drill-down and rebinds read the same list.
                    latestExpenseList = expenses;

                    BindListViewItems(expenses);
                }
                catch (PpcExpenseException pex)
                {
                    // A PpcExpenseException shows its own message as a warning; any other error
                    // shows a generic message and is logged.
                    MessageBox.Show(pex.Message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error getting items!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    Logging.Write(ex);
                }

                UpdateAmountHeader();
                lvResults.EndUpdate();
                Cursor.Current = Cursors.Default;
            }
        }

        private void btnStatistic_Click(object sender, EventArgs e)
        {
            // The statistics form is reset before it is shown.
            FormUtils.StatisticsForm.ResetForm();
            FormUtils.NextForm(this, FormUtils.StatisticsForm);
        }

        private void FrmReport_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing this form ends the message loop of the UI thread.
            Application.ExitThread();
        }

        private void lvResults_ItemActivate(object sender, EventArgs e)
        {
            // Total and Savings rows carry no drill-down and are identified by their color.
            if (lvResults.FocusedItem.ForeColor == Color.Red ||
                lvResults.FocusedItem.ForeColor == Color.Green) //the total and savings items
                return;

            // Levels 0 and 1 drill one step deeper; level 2 opens the notes of the tapped entry.
            if (detailsLevel < 2)
            {
                Cursor.Current = Cursors.WaitCursor;
                lvResults.BeginUpdate();

                switch (detailsLevel)
                {
                    // At level 1 a tapped subtype opens its entries and enables Modify and Delete,
                    // which act on single entries only.
                    case 1:                        
                        lvResults.ContextMenu = listContextMenu;
                        miModify.Enabled = true;
                        miDelete.Enabled = true;
                        
                        BindListViewItemDetails(this.lastSelectedExpenseType, lvResults.FocusedItem.Text);
                        lvResults.Columns[0].Text = "Entry Date";
                        detailsLevel++;
                        break;
                    case 0:
                        // At level 0 a tapped type opens its subtypes and enables Move UP.
                        BindListViewItemDetails(lvResults.FocusedItem.Text);
                        lvResults.Columns[0].Text = "Item Subtype";
                        menuItemUp.Enabled = true;
                        detailsLevel++;                        
                        break;
                }

                UpdateAmountHeader();
                lvResults.EndUpdate();
                Cursor.Current = Cursors.Default;
            }
            else if (detailsLevel == 2)
            {
                //Show details for the expense item
                Expense exp = lvResults.FocusedItem.Tag as Expense;
                // The Tag at level 2 is the Expense placed there by the entry binder.
                ShowExpenseDetails(exp.Notes);
            }
            else
                return;            
        }

        private void menuItemUp_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            lvResults.BeginUpdate();

            // menuItemUp is enabled only at levels 1 and 2, so the level never drops below 0.
            detailsLevel -= 1;
            switch (detailsLevel)
            {
                case 1:
                    lvResults.ContextMenu = null;
                    miModify.Enabled = false;
                    miDelete.Enabled = false;
                    
                    lvResults.Columns[0].Text = "Item Subtype";
                    // Rebinds from latestExpenseList, so subtotals reflect entries deleted or
                    // moved out at level 2.
                    BindListViewItemDetails(this.lastSelectedExpenseType);
                    break;
                case 0:
                    lvResults.Columns[0].Text = "Item Type";
                    // Rebuilding the summary picks up all changes made at deeper levels.
                    BindListViewItems(latestExpenseList);
                    menuItemUp.Enabled = false;
                    break;
            }

            UpdateAmountHeader();
            lvResults.EndUpdate();
            Cursor.Current = Cursors.Default;
        }

        private void FrmReport_MouseDown(object sender, MouseEventArgs e)
        {
            // The label bounds are in form coordinates, which matches both direct form taps and
            // the translated label taps.
            if (e.Button == MouseButtons.Left)
            {
                Rectangle rectFrom = lblReportFrom.Bounds;
                if (rectFrom.Contains(e.X, e.Y))
                    FormUtils.OpenDateTimePicker(dtpFrom);
                
                Rectangle rectTo = lblReportTo.Bounds;
                if (rectTo.Contains(e.X, e.Y))
                    FormUtils.OpenDateTimePicker(dtpTo);
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            HideExpenseDetails();
        }

        /// <summary>
        /// Deletes selected expense item from the database
        /// 
        /// Delete will be performed in 1 of the following cases:
        /// 1. Form is Deactivated without pressing the Back button (ex. Start menu)
        /// 2. User retreats to the previous form by pressing the Back button
        /// </summary>
        private void menuItemDelete_Click(object sender, EventArgs e)
        {
            // Needs both a selection and a focused row, because the focused row is the one
            // removed.
            if (lvResults.SelectedIndices.Count == 0 || lvResults.FocusedItem == null)
                return;

            Expense selectedExp = lvResults.FocusedItem.Tag as Expense;

            //suppress deactivate event so parent form can get it
            this.suppressDeactivate = true;
            DialogResult res = MessageBox.Show("Delete selected item?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            Application.DoEvents(); //we must let the process record the deactivate event
            this.suppressDeactivate = false;

            // Declining leaves the row and the queue unchanged.
            if (DialogResult.No == res)
                return;

            lvResults.BeginUpdate();

            //perform delete in batch
            itemsToDelete.Add(selectedExp);
            //remove deleted expense from listview and expense list
            lvResults.Items.RemoveAt(lvResults.FocusedItem.Index);
            // Removing the entry from the loaded list keeps rebinds and exports from showing it
            // before the file write happens on Deactivate.
            this.latestExpenseList.Remove(selectedExp);

            //this doesn't need testing, as we can delete an expense, without extending the date range
            UpdateAmountHeader();

            lvResults.EndUpdate();
        }

        private void menuItemModify_Click(object sender, EventArgs e)
        {
            if (lvResults.SelectedIndices.Count == 0 || lvResults.FocusedItem == null)
                return;

            // Makes Activated refresh this row once the expense form hands control back.
            this.modifyMode = true;
            Expense selectedExp = lvResults.FocusedItem.Tag as Expense;
            FormUtils.ExpenseForm.ModifyExpense(selectedExp);
            FormUtils.NextForm(this, FormUtils.ExpenseForm);
        }

        private void miExport_Click(object sender, EventArgs e)
        {
            List<Expense> exportList = BuildExportList();
            if (exportList.Count == 0)
            {
                MessageBox.Show("No data to export!", "Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                return;
            }

            // The default name joins both picker dates as year-month-day; "yyy" pads the year to
            // at least three digits, so a four-digit year prints in full.
            exportSaveFileDialog.FileName = string.Format("ppcexpense_report_{0}-{1}", dtpFrom.Value.ToString("yyyMMdd"), dtpTo.Value.ToString("yyyMMdd"));
            DialogResult userOption = exportSaveFileDialog.ShowDialog();

            if (userOption == DialogResult.OK)
            {
                try
                {
                    // The export gets the picker range and the filtered list, written to the path
                    // chosen in the dialog.
                    IO.ExportExpenses(dtpFrom.Value, dtpTo.Value, exportList, exportSaveFileDialog.FileName);                    
                    MessageBox.Show("Data export complete!", "Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Data export error!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    Logging.Write(ex);
                }
            }
        }

        private void miShowHeader_Click(object sender, EventArgs e)
        {
            // Toggles the check mark and then hides the header or makes it clickable to match.
            miShowHeader.Checked = !miShowHeader.Checked;
            
            switch (miShowHeader.Checked)
            {
                case false:
                    lvResults.HeaderStyle = ColumnHeaderStyle.None;
                    break;
                case true:
                    lvResults.HeaderStyle = ColumnHeaderStyle.Clickable;
                    break;
            }
        }

        private void miShowIncome_Click(object sender, EventArgs e)
        {
            // The flag only changes the type summary, but the current level is rebound in every
            // case.
            miShowIncome.Checked = !miShowIncome.Checked;

            switch (miShowIncome.Checked)
            {
                case false:
                    showIncome = false;
                    break;
                case true:
                    showIncome = true;
                    break;

            }

            RebindListViewData();
        }

        /// <summary>
        /// Adapts display for Landscape or Portrait based on the screen size
        /// </summary>
        private void FrmReport_Resize(object sender, EventArgs e)
        {
            // Runs on the first call and then only when the bounds really change, since one change
            // can raise several Resize events.
            if (forceResize || this.Bounds != prevBounds)
            {
                forceResize = false;

                //Preventing duplicate Resize events
                prevBounds = this.Bounds;
                lastResizeOrientation = SystemSettings.ScreenOrientation;

                this.SuspendLayout();
                Rectangle newBounds = Screen.PrimaryScreen.Bounds;
                // A square screen gets the portrait layout with a list shortened to 92 * h, and
                // squareMode keeps the soft keyboard off when filtering.
                if (newBounds.Width == Screen.PrimaryScreen.Bounds.Height) //HP iPAQ 214 enterprise portrait
                {
                    squareMode = true;
                    DisplayInPortraitMode();
                    lvResults.Height = (194 - 102) * h;
                }
                else
                {
                    // Angle0 and Angle180 lay out as portrait; any other orientation uses the
                    // landscape layout.
                    if (lastResizeOrientation == Microsoft.WindowsCE.Forms.ScreenOrientation.Angle0 || lastResizeOrientation == Microsoft.WindowsCE.Forms.ScreenOrientation.Angle180)
                        DisplayInPortraitMode();
                    else
                        DisplayInLandscapeMode();
                }
                // The columns are re-fitted after the list gets its new size.
                UpdateListViewColumnsSize();
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// The default sort is by amount ascending; column 0 starts false, so its first click sorts
        /// ascending.
        /// </summary>
        private int sortByColumn = 1;
        private bool column0Asc;
        private bool column1Asc = true;

        private void lvResults_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Clicking a column selects it and flips its own direction; the other column keeps its
            // direction. The first click on column 1 therefore sorts descending.
            if (e.Column == 0)
            {
                this.sortByColumn = 0;
                if (column0Asc)
                    column0Asc = false;
                else
                    column0Asc = true;
            }
            if (e.Column == 1)
            {
                this.sortByColumn = 1;
                if (column1Asc)
                    column1Asc = false;
                else
                    column1Asc = true;
            }

            // Re-sorts the current level from the loaded list without reloading.
            RebindListViewData();
        }

        private void miFilter_Click(object sender, EventArgs e)
        {
            // The box is pre-filled with the current keyword; the soft keyboard opens except on
            // square screens.
            filterBox.Show("Type a keyword:", this.filterCriteria);
            if (!squareMode)
                inputPanel.Enabled = true;
        }

        private void filterBox_OnCancel(object sender, EventArgs e)
        {
            inputPanel.Enabled = false;
        }

        private void filterBox_OnOk(object sender, EventArgs e)
        {
            inputPanel.Enabled = false;
            // Empty text clears the filter, because VerifyExpenseFilter passes everything when the
            // criteria is null or empty.
            this.filterCriteria = filterBox.Text;
            RebindListViewData();
        }

        /// <summary>
        /// Rebuilds the current level from the loaded list without reloading; at level 0 with
        /// nothing loaded it changes nothing.
        /// </summary>
        private void RebindListViewData()
        {
            Cursor.Current = Cursors.WaitCursor;
            switch (detailsLevel)
            {
                case 0:
                    BindListViewItems(latestExpenseList);
                    break;
                case 1:
                    BindListViewItemDetails(this.lastSelectedExpenseType);
                    break;
                case 2:
                    BindListViewItemDetails(this.lastSelectedExpenseType, this.lastSelectedExpenseSubtype);
                    break;
            }

            Cursor.Current = Cursors.Default;
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.menuItemUp = new System.Windows.Forms.MenuItem();
            this.menuItemMenu = new System.Windows.Forms.MenuItem();
            this.miShowHeader = new System.Windows.Forms.MenuItem();
            this.miShowIncome = new System.Windows.Forms.MenuItem();
            this.miSeparator = new System.Windows.Forms.MenuItem();
            this.miModify = new System.Windows.Forms.MenuItem();
            this.miDelete = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.miFilter = new System.Windows.Forms.MenuItem();
            this.miExport = new System.Windows.Forms.MenuItem();
            this.lblReportFrom = new System.Windows.Forms.Label();
            this.lblReportTo = new System.Windows.Forms.Label();
            this.dtpFrom = new System.Windows.Forms.DateTimePicker();
            this.dtpTo = new System.Windows.Forms.DateTimePicker();
            this.lvResults = new System.Windows.Forms.ListView();
            this.listContextMenu = new System.Windows.Forms.ContextMenu();
            this.menuItemModify = new System.Windows.Forms.MenuItem();
            this.cmSeparator = new System.Windows.Forms.MenuItem();
            this.menuItemDelete = new System.Windows.Forms.MenuItem();
            this.btnStatistic = new System.Windows.Forms.Button();
            this.btnShow = new System.Windows.Forms.Button();
            this.btnBack = new System.Windows.Forms.Button();
            this.pnlInfo = new System.Windows.Forms.Panel();
            this.lblExpenseDetails = new System.Windows.Forms.Label();
            this.lblInfo = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.pnlInfoBorder = new System.Windows.Forms.Panel();
            this.exportSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.inputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
            this.pnlInfo.SuspendLayout();
            this.pnlInfoBorder.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.menuItemUp);
            this.mainMenu.MenuItems.Add(this.menuItemMenu);
            // 
            // menuItemUp
            // 
            this.menuItemUp.Enabled = false;
            this.menuItemUp.Text = "Move UP";
            this.menuItemUp.Click += new System.EventHandler(this.menuItemUp_Click);
            // 
            // menuItemMenu
            // 
            this.menuItemMenu.MenuItems.Add(this.miShowHeader);
            this.menuItemMenu.MenuItems.Add(this.miShowIncome);
            this.menuItemMenu.MenuItems.Add(this.miSeparator);
            this.menuItemMenu.MenuItems.Add(this.miModify);
            this.menuItemMenu.MenuItems.Add(this.miDelete);
            this.menuItemMenu.MenuItems.Add(this.menuItem1);
            this.menuItemMenu.MenuItems.Add(this.miFilter);
            this.menuItemMenu.MenuItems.Add(this.miExport);
            this.menuItemMenu.Text = "Menu";
            // 
            // miShowHeader
            // 
            this.miShowHeader.Checked = true;
            this.miShowHeader.Text = "Show Header";
            this.miShowHeader.Click += new System.EventHandler(this.miShowHeader_Click);
            // 
            // miShowIncome
            // 
            this.miShowIncome.Text = "Show Income";
            this.miShowIncome.Click += new System.EventHandler(this.miShowIncome_Click);
            // 
            // miSeparator
            // 
            this.miSeparator.Text = "-";
            // 
            // miModify
            // 
            this.miModify.Text = "Modify";
            // 
            // miDelete
            // 
            this.miDelete.Text = "Delete";
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "-";
            // 
            // miFilter
            // 
            this.miFilter.Text = "Filter";
            this.miFilter.Click += new System.EventHandler(this.miFilter_Click);
            // 
            // miExport
            // 
            this.miExport.Text = "Export";
            this.miExport.Click += new System.EventHandler(this.miExport_Click);
            // 
            // lblReportFrom
            // 
            this.lblReportFrom.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblReportFrom.Location = new System.Drawing.Point(6, 8);
            this.lblReportFrom.Name = "lblReportFrom";
            this.lblReportFrom.Size = new System.Drawing.Size(80, 20);
            this.lblReportFrom.Text = "Report from";
            this.lblReportFrom.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblReportTo
            // 
            this.lblReportTo.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblReportTo.Location = new System.Drawing.Point(6, 36);
            this.lblReportTo.Name = "lblReportTo";
            this.lblReportTo.Size = new System.Drawing.Size(80, 20);
            this.lblReportTo.Text = "Report to";
            this.lblReportTo.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // dtpFrom
            // 
            this.dtpFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpFrom.Location = new System.Drawing.Point(92, 5);
            this.dtpFrom.Name = "dtpFrom";
            this.dtpFrom.Size = new System.Drawing.Size(142, 22);
            this.dtpFrom.TabIndex = 3;
            // 
            // dtpTo
            // 
            this.dtpTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpTo.Location = new System.Drawing.Point(92, 33);
            this.dtpTo.Name = "dtpTo";
            this.dtpTo.Size = new System.Drawing.Size(142, 22);
            this.dtpTo.TabIndex = 4;
            // 
            // lvResults
            // 
            this.lvResults.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lvResults.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvResults.FullRowSelect = true;
            this.lvResults.Location = new System.Drawing.Point(0, 97);
            this.lvResults.Name = "lvResults";
            this.lvResults.Size = new System.Drawing.Size(240, 172);
            this.lvResults.TabIndex = 6;
            this.lvResults.View = System.Windows.Forms.View.Details;
            this.lvResults.ItemActivate += new System.EventHandler(this.lvResults_ItemActivate);
            this.lvResults.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvResults_ColumnClick);
            // 
            // listContextMenu
            // 
            this.listContextMenu.MenuItems.Add(this.menuItemModify);
            this.listContextMenu.MenuItems.Add(this.cmSeparator);
            this.listContextMenu.MenuItems.Add(this.menuItemDelete);
            // 
            // menuItemModify
            // 
            this.menuItemModify.Text = "Modify";
            this.menuItemModify.Click += new System.EventHandler(this.menuItemModify_Click);
            // 
            // cmSeparator
            // 
            this.cmSeparator.Text = "-";
            // 
            // menuItemDelete
            // 
            this.menuItemDelete.Text = "Delete";
            this.menuItemDelete.Click += new System.EventHandler(this.menuItemDelete_Click);
            // 
            // btnStatistic
            // 
            this.btnStatistic.Location = new System.Drawing.Point(162, 61);
            this.btnStatistic.Name = "btnStatistic";
            this.btnStatistic.Size = new System.Drawing.Size(72, 30);
            this.btnStatistic.TabIndex = 9;
            this.btnStatistic.Text = "More >";
            this.btnStatistic.Click += new System.EventHandler(this.btnStatistic_Click);
            // 
            // btnShow
            // 
            this.btnShow.Location = new System.Drawing.Point(84, 61);
            this.btnShow.Name = "btnShow";
            this.btnShow.Size = new System.Drawing.Size(72, 30);
            this.btnShow.TabIndex = 7;
            this.btnShow.Text = "Show";
            this.btnShow.Click += new System.EventHandler(this.btnShow_Click);
            // 
            // btnBack
            // 
            this.btnBack.Location = new System.Drawing.Point(6, 61);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(72, 30);
            this.btnBack.TabIndex = 8;
            this.btnBack.Text = "< Back";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // pnlInfo
            // 
            this.pnlInfo.BackColor = System.Drawing.SystemColors.Info;
            this.pnlInfo.Controls.Add(this.lblExpenseDetails);
            this.pnlInfo.Controls.Add(this.lblInfo);
            this.pnlInfo.Controls.Add(this.btnOk);
            this.pnlInfo.Location = new System.Drawing.Point(1, 1);
            this.pnlInfo.Name = "pnlInfo";
            this.pnlInfo.Size = new System.Drawing.Size(192, 124);
            // 
            // lblExpenseDetails
            // 
            this.lblExpenseDetails.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblExpenseDetails.Location = new System.Drawing.Point(3, 4);
            this.lblExpenseDetails.Name = "lblExpenseDetails";
            this.lblExpenseDetails.Size = new System.Drawing.Size(186, 20);
            this.lblExpenseDetails.Text = "Item Details";
            this.lblExpenseDetails.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(3, 28);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(186, 52);
            this.lblInfo.Text = "Info...";
            this.lblInfo.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(60, 87);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(72, 28);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "Ok";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // pnlInfoBorder
            // 
            this.pnlInfoBorder.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.pnlInfoBorder.Controls.Add(this.pnlInfo);
            this.pnlInfoBorder.Location = new System.Drawing.Point(23, 132);
            this.pnlInfoBorder.Name = "pnlInfoBorder";
            this.pnlInfoBorder.Size = new System.Drawing.Size(194, 126);
            this.pnlInfoBorder.Visible = false;
            // 
            // exportSaveFileDialog
            // 
            this.exportSaveFileDialog.Filter = "CSV files|*.csv|Summary Report files|*.txt";
            // 
            // FrmReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.pnlInfoBorder);
            this.Controls.Add(this.btnStatistic);
            this.Controls.Add(this.btnShow);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.lvResults);
            this.Controls.Add(this.dtpTo);
            this.Controls.Add(this.dtpFrom);
            this.Controls.Add(this.lblReportTo);
            this.Controls.Add(this.lblReportFrom);
            this.Menu = this.mainMenu;
            this.Name = "FrmReport";
            this.Text = "Expenses Report";
            this.Deactivate += new System.EventHandler(this.FrmReport_Deactivate);
            this.Activated += new System.EventHandler(this.FrmReport_Activated);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FrmReport_MouseDown);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FrmReport_Closing);
            this.Resize += new System.EventHandler(this.FrmReport_Resize);
            this.pnlInfo.ResumeLayout(false);
            this.pnlInfoBorder.ResumeLayout(false);
            this.ResumeLayout(false);

        }		
		#endregion

        #region Windows Form designer generated controls

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MainMenu mainMenu;

        private System.Windows.Forms.Label lblReportFrom;
        private System.Windows.Forms.Label lblReportTo;
        private System.Windows.Forms.DateTimePicker dtpFrom;
        private System.Windows.Forms.DateTimePicker dtpTo;
        private System.Windows.Forms.ListView lvResults;
        private System.Windows.Forms.Button btnStatistic;
        private System.Windows.Forms.Button btnShow;
        private System.Windows.Forms.Button btnBack;

        #endregion
        private System.Windows.Forms.MenuItem menuItemUp;
        private System.Windows.Forms.Panel pnlInfo;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Panel pnlInfoBorder;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Label lblExpenseDetails;
        private System.Windows.Forms.ContextMenu listContextMenu;
        private System.Windows.Forms.MenuItem menuItemModify;
        private System.Windows.Forms.MenuItem menuItemDelete;
        private System.Windows.Forms.MenuItem menuItemMenu;
        private System.Windows.Forms.MenuItem miModify;
        private System.Windows.Forms.MenuItem miDelete;
        private System.Windows.Forms.MenuItem miSeparator;
        private System.Windows.Forms.MenuItem cmSeparator;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem miExport;
        private System.Windows.Forms.SaveFileDialog exportSaveFileDialog;
        private MenuItem miShowHeader;
        private InputPanel inputPanel;
        private MenuItem miFilter;
        private MenuItem miShowIncome;

        /// <summary>
        /// Integer scale factors multiplied into every layout coordinate; both stay 1 until the
        /// constructor reads FormUtils.ScaleFactor.
        /// </summary>
        private int w = 1, h = 1;
        /// <summary>
        /// The bounds at the last handled resize, used to ignore repeated Resize events.
        /// </summary>
        private Rectangle prevBounds = Rectangle.Empty;
        /// <summary>
        /// The date the report was generated for
        /// </summary>
        private DateTime lastSelectedDateFrom;
        /// <summary>
        /// The date the report was generated for
        /// </summary>
        private DateTime lastSelectedDateTo;
        /// <summary>
        /// The latest list of expenses retrieved from Db
        /// </summary>
        private List<Expense> latestExpenseList;
        /// <summary>
        /// The item type last selected by the user
        /// </summary>
        private string lastSelectedExpenseType;
        /// <summary>
        /// The item subtype last selected by the user
        /// </summary>
        private string lastSelectedExpenseSubtype;

        /// <summary>
        /// 0 shows type subtotals, 1 shows the subtypes of lastSelectedExpenseType, and 2 shows
        /// entries of that type and lastSelectedExpenseSubtype.
        /// </summary>
        private int detailsLevel;
        /// <summary>
        /// Expenses confirmed for deletion, written and cleared by FrmReport_Deactivate.
        /// </summary>
        private List<Expense> itemsToDelete;
        /// <summary>
        /// Raised only while the delete confirmation is open, so that Deactivate skips the flush.
        /// </summary>
        private bool suppressDeactivate;
        /// <summary>
        /// Set when leaving for the expense form and cleared by Activated after refreshing the row.
        /// </summary>
        private bool modifyMode;
        private TextPickerBox filterBox;
        /// <summary>
        /// Keyword that an entry's Notes must contain; null or empty shows everything.
        /// </summary>
        private string filterCriteria;
        /// <summary>
        /// Set on a square screen and never cleared in this form.
        /// </summary>
        private bool squareMode;
        /// <summary>
        /// Forces the first layout pass regardless of prevBounds.
        /// </summary>
        private bool forceResize;
        /// <summary>
        /// Adds the Income and Savings rows to the type summary.
        /// </summary>
        private bool showIncome;
        /// <summary>
        /// The orientation read at the last handled resize, which chooses the portrait or landscape
        /// layout.
        /// </summary>
        private Microsoft.WindowsCE.Forms.ScreenOrientation lastResizeOrientation;        
    }
}
