/*
 * A form for entering expenses or income one after another, and for editing a single stored
 * expense. New entries are checked, multiplied by the chosen currency's rate and queued in memory;
 * the queue is handed to Logic.IO in one batch when the form loses activation. Edits go through
 * ModifyExpense, which switches the Add button into Modify mode; Modify writes the change at once
 * and then follows the Back button's path. Callers set the entry type with
 * ResetFormAndFocus(string) before adding, because Add stamps that type onto each entry. Resize
 * events pick a portrait, landscape or square layout.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using ScreenOrientation = Microsoft.WindowsCE.Forms.ScreenOrientation;
using Utils;
using ppcExpense.Controls;

namespace ppcExpense
{
	public class FrmExpense : System.Windows.Forms.Form
	{
		#region UI components

		private System.ComponentModel.IContainer components;
		private MainMenu mainMenu;
		private Button btnBack;
		private Button btnAdd;
		private ComboBox cbSubtype;
		private Label lblSubtype;
		private Label lblAmount;
		private Label lblNotes;
		private TextBox tbNotes;
		private Label lblDate;
		private DateTimePicker dtpExpenseDate;
		private Button btnReport;
		private Microsoft.WindowsCE.Forms.InputPanel inputPanel;
        private NumberTextBox tbAmount;
        private LinkLabel lnkCurrency;
        private ContextMenu contextMenuCurrencies;
        private MenuItem menuItem1;
        private MenuItem menuItem2;
        private ContextMenu contextMenuCopyPaste;
        private MenuItem miCopy;
        private MenuItem miPaste;

        #endregion

        /// <summary>
        /// Set by ResetFormAndFocus(string) and copied onto every expense Add queues. It stays null
        /// until that call, and ResetForm only rebuilds the subtype list once it is set.
        /// </summary>
        private string type;
        /// <summary>
        /// Entries added since the last deactivation. FrmExpense_Deactivate writes them and then
        /// empties the list.
        /// </summary>
        private List<Entities.Expense> newExpenses;
        /// <summary>
        /// Makes btnAdd_Click call Modify instead of Add. ModifyExpense sets it and ResetForm
        /// clears it.
        /// </summary>
        private bool modifyMode;
        /// <summary>
        /// The object passed to ModifyExpense. Modify writes the edited values into this same
        /// object before saving it.
        /// </summary>
        private Entities.Expense expenseToModify;
        /// <summary>
        /// Set by DisplayInSquareMode. Once it is set, FrmExpense_Activated leaves the input panel
        /// off.
        /// </summary>
        private bool squareMode;

        /// <summary>
        /// Hash codes of the cache's currency list and base currency at the last menu build.
        /// BuildCurrencyMenu rebuilds the menu only when either one differs.
        /// </summary>
        int cacheCurrencyHash;
        int defaultCurrencyHash;

		#region Windows Form Designer generated code

		/// <summary>
		/// Disposes the components container only on explicit disposal, then lets the base form
		/// release its own resources.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.btnBack = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.cbSubtype = new System.Windows.Forms.ComboBox();
            this.lblSubtype = new System.Windows.Forms.Label();
            this.lblAmount = new System.Windows.Forms.Label();
            this.lblNotes = new System.Windows.Forms.Label();
            this.tbNotes = new System.Windows.Forms.TextBox();
            this.contextMenuCopyPaste = new System.Windows.Forms.ContextMenu();
            this.miCopy = new System.Windows.Forms.MenuItem();
            this.miPaste = new System.Windows.Forms.MenuItem();
            this.lblDate = new System.Windows.Forms.Label();
            this.dtpExpenseDate = new System.Windows.Forms.DateTimePicker();
            this.btnReport = new System.Windows.Forms.Button();
            this.inputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
            this.tbAmount = new ppcExpense.Controls.NumberTextBox();
            this.lnkCurrency = new System.Windows.Forms.LinkLabel();
            this.contextMenuCurrencies = new System.Windows.Forms.ContextMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // btnBack
            // 
            this.btnBack.Location = new System.Drawing.Point(6, 126);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(72, 30);
            this.btnBack.TabIndex = 5;
            this.btnBack.Text = "< Back";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(84, 126);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(72, 30);
            this.btnAdd.TabIndex = 6;
            this.btnAdd.Text = "Add";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // cbSubtype
            // 
            this.cbSubtype.Location = new System.Drawing.Point(72, 36);
            this.cbSubtype.Name = "cbSubtype";
            this.cbSubtype.Size = new System.Drawing.Size(162, 22);
            this.cbSubtype.TabIndex = 2;
            // 
            // lblSubtype
            // 
            this.lblSubtype.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblSubtype.Location = new System.Drawing.Point(4, 38);
            this.lblSubtype.Name = "lblSubtype";
            this.lblSubtype.Size = new System.Drawing.Size(62, 20);
            this.lblSubtype.Text = "Subtype";
            this.lblSubtype.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblAmount
            // 
            this.lblAmount.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblAmount.Location = new System.Drawing.Point(4, 12);
            this.lblAmount.Name = "lblAmount";
            this.lblAmount.Size = new System.Drawing.Size(62, 20);
            this.lblAmount.Text = "Amount";
            this.lblAmount.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblNotes
            // 
            this.lblNotes.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblNotes.Location = new System.Drawing.Point(4, 93);
            this.lblNotes.Name = "lblNotes";
            this.lblNotes.Size = new System.Drawing.Size(62, 20);
            this.lblNotes.Text = "Notes";
            this.lblNotes.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tbNotes
            // 
            this.tbNotes.Location = new System.Drawing.Point(72, 90);
            this.tbNotes.MaxLength = 50;
            this.tbNotes.Name = "tbNotes";
            this.tbNotes.Size = new System.Drawing.Size(162, 21);
            this.tbNotes.TabIndex = 4;
            this.tbNotes.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbNotes_KeyPress);
            // 
            // contextMenuCopyPaste
            // 
            this.contextMenuCopyPaste.MenuItems.Add(this.miCopy);
            this.contextMenuCopyPaste.MenuItems.Add(this.miPaste);
            this.contextMenuCopyPaste.Popup += new System.EventHandler(this.contextMenuCopyPaste_Popup);
            // 
            // miCopy
            // 
            this.miCopy.Text = "Copy";
            this.miCopy.Click += new System.EventHandler(this.miCopy_Click);
            // 
            // miPaste
            // 
            this.miPaste.Text = "Paste";
            this.miPaste.Click += new System.EventHandler(this.miPaste_Click);
            // 
            // lblDate
            // 
            this.lblDate.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblDate.Location = new System.Drawing.Point(4, 66);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(62, 20);
            this.lblDate.Text = "Date";
            this.lblDate.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // dtpExpenseDate
            // 
            this.dtpExpenseDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpExpenseDate.Location = new System.Drawing.Point(72, 62);
            this.dtpExpenseDate.Name = "dtpExpenseDate";
            this.dtpExpenseDate.Size = new System.Drawing.Size(162, 22);
            this.dtpExpenseDate.TabIndex = 3;
            // 
            // btnReport
            // 
            this.btnReport.Location = new System.Drawing.Point(162, 126);
            this.btnReport.Name = "btnReport";
            this.btnReport.Size = new System.Drawing.Size(72, 30);
            this.btnReport.TabIndex = 7;
            this.btnReport.Text = "Report >";
            this.btnReport.Click += new System.EventHandler(this.btnReport_Click);
            // 
            // tbAmount
            // 
            this.tbAmount.ContextMenu = this.contextMenuCopyPaste;
            this.tbAmount.Decimals = ((uint)(2u));
            this.tbAmount.Location = new System.Drawing.Point(72, 9);
            this.tbAmount.MaxLength = 12;
            this.tbAmount.Name = "tbAmount";
            this.tbAmount.Size = new System.Drawing.Size(86, 21);
            this.tbAmount.TabIndex = 0;
            // 
            // lnkCurrency
            // 
            this.lnkCurrency.Location = new System.Drawing.Point(164, 12);
            this.lnkCurrency.Name = "lnkCurrency";
            this.lnkCurrency.Size = new System.Drawing.Size(70, 20);
            this.lnkCurrency.TabIndex = 1;
            this.lnkCurrency.Text = "currency";
            this.lnkCurrency.Click += new System.EventHandler(this.lnkCurrency_Click);
            // 
            // contextMenuCurrencies
            // 
            this.contextMenuCurrencies.MenuItems.Add(this.menuItem1);
            this.contextMenuCurrencies.MenuItems.Add(this.menuItem2);
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "EUR";
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "USD";
            // 
            // FrmExpense
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.lnkCurrency);
            this.Controls.Add(this.tbAmount);
            this.Controls.Add(this.btnReport);
            this.Controls.Add(this.dtpExpenseDate);
            this.Controls.Add(this.lblDate);
            this.Controls.Add(this.tbNotes);
            this.Controls.Add(this.lblNotes);
            this.Controls.Add(this.lblAmount);
            this.Controls.Add(this.cbSubtype);
            this.Controls.Add(this.lblSubtype);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnBack);
            this.KeyPreview = true;
            this.Menu = this.mainMenu;
            this.Name = "FrmExpense";
            this.Text = "New Expense";
            this.Deactivate += new System.EventHandler(this.FrmExpense_Deactivate);
            this.Activated += new System.EventHandler(this.FrmExpense_Activated);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FrmExpense_MouseDown);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FrmExpense_Closing);
            this.Resize += new System.EventHandler(this.FrmExpense_Resize);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Whole-number multipliers for the layout methods, truncated from FormUtils.ScaleFactor by
        /// the int cast. A factor of 2.0 turns a 72-pixel button into 144 pixels; a factor of 1.5
        /// becomes 1.
        /// </summary>
        private int w = 1, h = 1;

		/// <summary>
		/// InitializeComponent must run first so the labels exist before the tap handlers are
		/// attached to them.
		/// </summary>
		public FrmExpense()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
            w = (int)FormUtils.ScaleFactor.Width;
            h = (int)FormUtils.ScaleFactor.Height;
            modifyMode = false;
            newExpenses = new List<Entities.Expense>();

            // On the desktop a label takes the tap that the device hands on to the form, so the
            // labels hand it on, in form coordinates.
            MouseEventHandler handOn = (s, e) => FrmExpense_MouseDown(this, new MouseEventArgs(e.Button, e.Clicks, e.X + ((Control)s).Left, e.Y + ((Control)s).Top, e.Delta));
            // Example: a tap at (5, 3) inside lblSubtype, whose Left is 4 and Top is 38, reaches
            // FrmExpense_MouseDown as (9, 41). That point lies inside lblSubtype.Bounds, so the
            // combo box opens.
            lblSubtype.MouseDown += handOn;
            lblDate.MouseDown += handOn;
		}

        /// <summary>
        /// Add calls this after queueing each entry, so the next amount can be typed straight away.
        /// </summary>
        public void ResetFormAndFocus()
        {
            ResetForm();
            tbAmount.Focus();
        }

        /// <summary>
        /// ResetForm runs while the old type is still stored; only then is the new type saved and
        /// the subtype list rebuilt for it. This also covers the first call, when type is still
        /// null. Only the exact string "Income" gives the "New Income" title.
        /// </summary>
        public void ResetFormAndFocus(string type)
        {
            this.Text = (type == "Income") ? "New Income" : "New Expense";
            ResetFormAndFocus();
            this.type = type;
            cbSubtype.DataSource = GetSubTypesDataSource(type);
        }

        /// <summary>
        /// The amount is shown as stored, with the base currency selected. The subtype list holds
        /// every "Type\SubType" pair, so an edit can also move the entry to another type.
        /// SelectedItem is matched against a string built the same way.
        /// </summary>
        public void ModifyExpense(Entities.Expense e)
        {
            modifyMode = true;
            expenseToModify = e;
            tbAmount.Value = e.Amount;
            tbAmount.Focus();
            lnkCurrency.Text = Logic.Cache.Instance.BaseCurrency.Name;
            tbNotes.Text = e.Notes;
            cbSubtype.DataSource = GetSubTypesDataSource();
            cbSubtype.SelectedItem = string.Format(@"{0}\{1}", e.Type, e.SubType);
            dtpExpenseDate.Value = e.Date;
            btnReport.Visible = false;
            btnAdd.Text = "Modify";
        }

        /// <summary>
        /// Returns the form to add mode. This is also where the currency menu is refreshed from the
        /// cache.
        /// </summary>
        private void ResetForm()
        {
            tbAmount.Value = 0;
            lnkCurrency.Text = Logic.Cache.Instance.BaseCurrency.Name;
            BuildCurrencyMenu();
            tbNotes.Text = string.Empty;
            dtpExpenseDate.Value = DateTime.Now;
            btnReport.Visible = true;
            btnAdd.Text = "Add";
            modifyMode = false;
            if (type != null)
                cbSubtype.DataSource = GetSubTypesDataSource(type);
        }

        /// <summary>
        /// Returns the cached subtypes for the type with "Unclassified" appended last, so the list
        /// is never empty. An unknown type gives just ["Unclassified"].
        /// </summary>
        private List<string> GetSubTypesDataSource(string type)
        {
            List<string> result = new List<string>();

            if (Logic.Cache.Instance.SubTypes.ContainsKey(type))
                result.AddRange(Logic.Cache.Instance.SubTypes[type]);
            result.Add("Unclassified");

            return result;
        }

        /// <summary>
        /// Lists every cached type with its subtypes and an "Unclassified" entry. Types ["Food"]
        /// with subtypes ["Lunch"] gives ["Food\Lunch", "Food\Unclassified"]. Unlike the overload
        /// it skips the ContainsKey check, so every name in Types needs a SubTypes entry.
        /// </summary>
        private List<string> GetSubTypesDataSource()
        {
            List<string> result = new List<string>();

            List<string> temp;
            foreach (string type in Logic.Cache.Instance.Types)
            {
                temp = Logic.Cache.Instance.SubTypes[type];
                foreach (string t in temp)
                    result.Add(string.Format(@"{0}\{1}", type, t));
                result.Add(string.Format(@"{0}\{1}", type, "Unclassified"));
            }

            return result;
        }

        /// <summary>
        /// Converts the typed amount with the selected currency's rate: 10 at rate 1.2 is stored as
        /// 12. The entry is only queued here; it is written when the form deactivates.
        /// </summary>
        private void Add()
        {
            try
            {
                double decimalAmount = tbAmount.Value * SelectedCurrency.Rate;
                // A zero or negative result is thrown as a FormatException, so it gets the same
                // message and refocus as a FormatException raised while reading the amount.
                if (decimalAmount > 0)
                {
                    Entities.Expense e = new Entities.Expense();
                    e.Amount = decimalAmount;
                    e.SubType = cbSubtype.Text;
                    e.Date = dtpExpenseDate.Value;
                    e.Notes = tbNotes.Text;
                    e.Type = type;
                    newExpenses.Add(e);
                    ResetFormAndFocus();
                }
                else
                    throw new FormatException();
            }
            catch (FormatException)
            {
                string msg = "Invalid amount!";
                MessageBox.Show(msg, "Info", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                tbAmount.Focus();
            }
        }

        /// <summary>
        /// DoEvents lets the wait cursor appear before the save blocks the UI.
        /// </summary>
        private void Modify()
        {
            Cursor.Current = Cursors.WaitCursor;
            Application.DoEvents();
            try
            {
                double decimalAmount = tbAmount.Value * SelectedCurrency.Rate;
                if (decimalAmount > 0)
                {
                    string subTypeText = cbSubtype.Text;

                    expenseToModify.Amount = decimalAmount;
                    // Splits the combined text at the first backslash: "Food\Lunch" gives Type
                    // "Food" and SubType "Lunch". This needs the "Type\SubType" entries that
                    // ModifyExpense loads into the list.
                    expenseToModify.Type = subTypeText.Substring(0, subTypeText.IndexOf('\\'));
                    expenseToModify.SubType = subTypeText.Substring(subTypeText.IndexOf('\\') + 1);
                    expenseToModify.Date = dtpExpenseDate.Value;
                    expenseToModify.Notes = tbNotes.Text;

                    Logic.IO.ModifyExpense(expenseToModify);

                    Cursor.Current = Cursors.Default;
                    // On success this follows the Back button's path, and its ResetForm also
                    // leaves modify mode.
                    btnBack_Click(this, null);
                }
                else
                    throw new FormatException();
            }
            catch (FormatException)
            {
                Cursor.Current = Cursors.Default;
                string msg = "Invalid amount!";
                MessageBox.Show(msg, "Info", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                tbAmount.Focus();
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                string msg = "Error saving changes!";
                MessageBox.Show(msg, "Modify", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                Logging.Write(ex);
            }
        }

        /// <summary>
        /// Finds the first cached currency whose name matches the link text. It falls back to the
        /// base currency when none matches, for example when the base currency is not in the
        /// Currencies list.
        /// </summary>
        private Entities.Currency SelectedCurrency
        {
            get
            {
                foreach (Entities.Currency c in Logic.Cache.Instance.Currencies)
                    if (c.Name == lnkCurrency.Text)
                        return c;

                return Logic.Cache.Instance.BaseCurrency;
            }
        }

        /// <summary>
        /// Uses the portrait layout and sets the flag that keeps the input panel off.
        /// </summary>
        private void DisplayInSquareMode()
        {
            squareMode = true;
            DisplayInPortraitMode();
        }

        /// <summary>
        /// Packs the fields into two rows plus a button row for the wide screen. The Amount and
        /// Date labels are hidden to make room, and the tab order follows the new positions.
        /// </summary>
        private void DisplayInLandscapeMode()
        {
            dtpExpenseDate.Location = new System.Drawing.Point(7 * w, 34 * h);
            dtpExpenseDate.Size = new System.Drawing.Size(118 * w, 22 * h);
            dtpExpenseDate.TabIndex = 4;

            lblDate.Visible = false;

            tbNotes.Location = new System.Drawing.Point(192 * w, 6 * h);
            tbNotes.Size = new System.Drawing.Size(122 * w, 21 * h);
            tbNotes.TabIndex = 3;

            lblNotes.Location = new System.Drawing.Point(142 * w, 7 * h);
            lblNotes.Size = new System.Drawing.Size(46 * w, 20 * h);

            lblAmount.Visible = false;

            tbAmount.Location = new System.Drawing.Point(7 * w, 6 * h);
            tbAmount.Size = new System.Drawing.Size(83 * w, 21 * h);
            tbAmount.TabIndex = 1;

            lnkCurrency.Location = new System.Drawing.Point(96 * w, 9 * h);
            lnkCurrency.Size = new System.Drawing.Size(29 * w, 20 * h);
            lnkCurrency.TabIndex = 2;

            cbSubtype.Location = new System.Drawing.Point(192 * w, 34 * h);
            cbSubtype.Size = new System.Drawing.Size(122 * w, 22 * h);
            cbSubtype.TabIndex = 5;

            lblSubtype.Location = new System.Drawing.Point(126 * w, 36 * h);
            lblSubtype.Size = new System.Drawing.Size(62 * w, 20 * h);

            btnReport.Location = new System.Drawing.Point(202 * w, 62 * h);
            btnReport.Size = new System.Drawing.Size(72 * w, 30 * h);
            btnReport.TabIndex = 8;

            btnAdd.Location = new System.Drawing.Point(124 * w, 62 * h);
            btnAdd.Size = new System.Drawing.Size(72 * w, 30 * h);
            btnAdd.TabIndex = 7;

            btnBack.Location = new System.Drawing.Point(46 * w, 62 * h);
            btnBack.Size = new System.Drawing.Size(72 * w, 30 * h);
            btnBack.TabIndex = 6;
        }

        /// <summary>
        /// Restores the designer positions times the scale factors. The notes box gets 80 units of
        /// height here against 21 in landscape, and the labels that landscape hides are shown
        /// again.
        /// </summary>
        private void DisplayInPortraitMode()
        {
            btnBack.Location = new System.Drawing.Point(6 * w, 126 * h);
            btnBack.Size = new System.Drawing.Size(72 * w, 30 * h);
            btnBack.TabIndex = 6;

            btnAdd.Location = new System.Drawing.Point(84 * w, 126 * h);
            btnAdd.Size = new System.Drawing.Size(72 * w, 30 * h);
            btnAdd.TabIndex = 7;


            cbSubtype.Location = new System.Drawing.Point(72 * w, 36 * h);
            cbSubtype.Size = new System.Drawing.Size(162 * w, 22 * h);
            cbSubtype.TabIndex = 3;

            tbAmount.Location = new System.Drawing.Point(72 * w, 9 * h);
            tbAmount.Size = new System.Drawing.Size(86 * w, 21 * h);
            tbAmount.TabIndex = 2;

            lblSubtype.Location = new System.Drawing.Point(4 * w, 38 * h);
            lblSubtype.Size = new System.Drawing.Size(62 * w, 20 * h);

            lblAmount.Visible = true;

            lblNotes.Location = new System.Drawing.Point(4 * w, 93 * h);
            lblNotes.Size = new System.Drawing.Size(62 * w, 20 * h);

            tbNotes.Location = new System.Drawing.Point(72 * w, 90 * h);
            tbNotes.Size = new System.Drawing.Size(162 * w, 80 * h);
            tbNotes.TabIndex = 5;

            lblDate.Visible = true;

            dtpExpenseDate.Location = new System.Drawing.Point(72 * w, 62 * h);
            dtpExpenseDate.Size = new System.Drawing.Size(162 * w, 22 * h);
            dtpExpenseDate.TabIndex = 4;

            lnkCurrency.Location = new System.Drawing.Point(164 * w, 12 * h);
            lnkCurrency.Size = new System.Drawing.Size(70 * w, 20 * h);
            lnkCurrency.TabIndex = 2;

            btnReport.Location = new System.Drawing.Point(162 * w, 126 * h);
            btnReport.Size = new System.Drawing.Size(72 * w, 30 * h);
            btnReport.TabIndex = 8;
        }

        /// <summary>
        /// Replaces the menu's items with the base currency first, followed by each cached
        /// currency. Every item goes through miCurrency_Click, which copies its text to the
        /// currency link.
        /// </summary>
        private void BuildCurrencyMenu()
        {
            if (cacheCurrencyHash != Logic.Cache.Instance.Currencies.GetHashCode() ||
                defaultCurrencyHash != Logic.Cache.Instance.BaseCurrency.GetHashCode())
            {
                cacheCurrencyHash = Logic.Cache.Instance.Currencies.GetHashCode();
                defaultCurrencyHash = Logic.Cache.Instance.BaseCurrency.GetHashCode();

                contextMenuCurrencies.MenuItems.Clear();

                MenuItem mi = new MenuItem();
                mi.Text = Logic.Cache.Instance.BaseCurrency.Name;
                mi.Click += new EventHandler(miCurrency_Click);
                contextMenuCurrencies.MenuItems.Add(mi);

                foreach (Entities.Currency c in Logic.Cache.Instance.Currencies)
                {
                    mi = new MenuItem();
                    mi.Text = c.Name;
                    mi.Click += new EventHandler(miCurrency_Click);
                    contextMenuCurrencies.MenuItems.Add(mi);
                }
            }
        }

		#region Event handlers

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
            if (modifyMode)
                Modify();
            else
            	Add();
		}

		/// <summary>
		/// The input panel is enabled while the form is active, except in square mode.
		/// </summary>
		private void FrmExpense_Activated(object sender, System.EventArgs e)
		{
            if (squareMode)
                return;

			inputPanel.Enabled = true;
		}

		/// <summary>
		/// Writes all queued entries in one call when the user leaves the form, for example through
		/// Back or Report. The list is cleared after the attempt whether the save succeeded or
		/// failed.
		/// </summary>
		private void FrmExpense_Deactivate(object sender, System.EventArgs e)
		{
			inputPanel.Enabled = false;
			if (newExpenses.Count > 0)
			{
				try
				{
                    Logic.IO.AddNewExpenses(newExpenses);
				}
				catch(Exception ex)
				{
					string msg =  "Error saving data!";
					MessageBox.Show(msg, "Save", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    Logging.Write(ex);
				}
	        	
				newExpenses.Clear();
			}
		}

		/// <summary>
		/// Moves to the previous form, then clears the fields so the next visit starts in add mode.
		/// Modify and Enter in the notes box call this with null arguments.
		/// </summary>
		private void btnBack_Click(object sender, System.EventArgs e)
		{
            FormUtils.PreviousForm(this);
            ResetForm();
		}

        /// <summary>
        /// Resets the report form before moving to it, so it starts from its default state.
        /// </summary>
        private void btnReport_Click(object sender, System.EventArgs e)
        {
            FormUtils.ReportForm.ResetForm();
            FormUtils.NextForm(this, FormUtils.ReportForm);
        }

        /// <summary>
        /// Closing this form ends the thread's message loop rather than only hiding the form.
        /// </summary>
        private void FrmExpense_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Application.ExitThread();
        }

        /// <summary>
        /// A left tap inside a label's bounds opens the control that label belongs to. The bounds
        /// are in form coordinates, which is why the labels' own taps are offset before they are
        /// handed on here.
        /// </summary>
        private void FrmExpense_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                Rectangle r = lblSubtype.Bounds;
                if (r.Contains(e.X, e.Y))
                    FormUtils.OpenComboBox(cbSubtype);

                r = lblDate.Bounds;
                if (r.Contains(e.X, e.Y))
                    FormUtils.OpenDateTimePicker(dtpExpenseDate);
            }
        }

        /// <summary>
        /// Together these limit relayout to the first resize and to real orientation changes.
        /// Resizes with the same orientation, such as the input panel appearing, leave the layout
        /// alone.
        /// </summary>
        private bool firstResizeEvent = true;
        private ScreenOrientation lastResizeOrientation;
        private void FrmExpense_Resize(object sender, System.EventArgs e)
        {
            if (SystemSettings.ScreenOrientation != lastResizeOrientation || firstResizeEvent)
            {
                firstResizeEvent = false;
                lastResizeOrientation = SystemSettings.ScreenOrientation;

                this.SuspendLayout();

                Rectangle r = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
                // A screen whose width equals its height counts as square, whatever the
                // orientation. Otherwise 0 and 180 degrees mean portrait and any other angle means
                // landscape.
                if (r.Width == System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height)
                {
                    DisplayInSquareMode();
                }
                else if (lastResizeOrientation == ScreenOrientation.Angle0 ||
                            lastResizeOrientation == ScreenOrientation.Angle180)
                {
                    DisplayInPortraitMode();
                }
                else
                    DisplayInLandscapeMode();

                this.ResumeLayout();
            }
        }

		#endregion

        /// <summary>
        /// Enter in the notes box acts as the Add or Modify button. Handled stops the return
        /// character from reaching the box.
        /// </summary>
        private void tbNotes_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                e.Handled = true;
                btnAdd_Click(this, null);
            }
        }

        private void lnkCurrency_Click(object sender, System.EventArgs e)
        {
            // Opens the currency menu at the link's top-left corner.
            contextMenuCurrencies.Show(lnkCurrency, new System.Drawing.Point(0, 0));
        }

        /// <summary>
        /// The chosen name becomes the link text, which SelectedCurrency then uses to look up the
        /// rate.
        /// </summary>
        private void miCurrency_Click(object sender, System.EventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null)
                lnkCurrency.Text = menuItem.Text;
        }

        /// <summary>
        /// Pastes clipboard text into whichever control opened the menu. In the designer only
        /// tbAmount has this menu. Clipboard errors are ignored.
        /// </summary>
        private void miPaste_Click(object sender, System.EventArgs e)
        {
            try
            {
                IDataObject data = Clipboard.GetDataObject();
                if (data != null && data.GetDataPresent(DataFormats.Text))
                    contextMenuCopyPaste.SourceControl.Text = (string)data.GetData(DataFormats.Text);
            }
            catch { }
        }

        /// <summary>
        /// Copies the source control's text only when it is not empty.
        /// </summary>
        private void miCopy_Click(object sender, System.EventArgs e)
        {
            try
            {
                Control ctrl = contextMenuCopyPaste.SourceControl;
                if (ctrl.Text != string.Empty)
                    Clipboard.SetDataObject(ctrl.Text);
            }
            catch { }
        }

        /// <summary>
        /// Enables Copy only when the control has text, and Paste only when the clipboard holds
        /// text, each time the menu opens.
        /// </summary>
        private void contextMenuCopyPaste_Popup(object sender, System.EventArgs e)
        {
            try
            {
                Control c = contextMenuCopyPaste.SourceControl;
                if (c.Text != string.Empty)
                    miCopy.Enabled = true;
                else
                    miCopy.Enabled = false;

                IDataObject data = Clipboard.GetDataObject();
                if (data != null && data.GetDataPresent(DataFormats.Text))
                    miPaste.Enabled = true;
                else
                    miPaste.Enabled = false;
            }
            catch { }
        }
	}
}
