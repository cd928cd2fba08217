using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using ScreenOrientation = Microsoft.WindowsCE.Forms.ScreenOrientation;
using Entities;
using Utils;
using Logic;

namespace ppcExpense
{
    /// <summary>
    /// Shows the totals of a chosen period, or a bar chart of expenses, income or positive savings.
    /// Separate layouts cover portrait, landscape and square screens.
    /// </summary>
    public class FrmStatistics : System.Windows.Forms.Form
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.Label lblExpenses;
        private System.Windows.Forms.Label lblExpensesVal;
        private System.Windows.Forms.Label lblSavingsVal;
        private System.Windows.Forms.Label lblSavings;
        private System.Windows.Forms.Label lblIncomeVal;
        private System.Windows.Forms.Label lblIncome;
        private System.Windows.Forms.Label lblAvgDayVal;
        private System.Windows.Forms.Label lblAvgDay;
        private System.Windows.Forms.Label lblPeriod;
        private Microsoft.WindowsCE.Forms.InputPanel inputPanel;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem miThisMonth;
        private System.Windows.Forms.MenuItem miLastMonth;
        private System.Windows.Forms.MenuItem mi3Months;
        private System.Windows.Forms.MenuItem mi6Months;
        private System.Windows.Forms.MenuItem mi9Months;
        private System.Windows.Forms.MenuItem mi12Months;
        private System.Windows.Forms.MenuItem miMostExpensiveThisYear;
        private System.Windows.Forms.MenuItem miLeastExpensiveThisYear;
        private System.Windows.Forms.MenuItem miLastMonths;
        private System.Windows.Forms.MenuItem miThisYear;
        private System.Windows.Forms.MenuItem miAllTime;
        private System.Windows.Forms.MenuItem miAllThisYear;
        private System.Windows.Forms.MenuItem miCharts;
        private System.Windows.Forms.PictureBox pictureChart;
        private System.Windows.Forms.MenuItem mi3MonthsChart;
        private System.Windows.Forms.MenuItem mi6MonthsChart;
        private System.Windows.Forms.MenuItem mi9MonthsChart;
        private System.Windows.Forms.MenuItem mi12MonthsChart;
        private System.Windows.Forms.MenuItem miThisYearChart;
        private System.Windows.Forms.MenuItem miExpenses;
        private System.Windows.Forms.MenuItem miIncome;
        private System.Windows.Forms.MenuItem mi3MonthsIncomeChart;
        private System.Windows.Forms.MenuItem mi6MonthsIncomeChart;
        private System.Windows.Forms.MenuItem mi9MonthsIncomeChart;
        private System.Windows.Forms.MenuItem mi12MonthsIncomeChart;
        private System.Windows.Forms.MenuItem miThisYearIncomeChart;
        private System.Windows.Forms.MenuItem miSavings;
        private System.Windows.Forms.MenuItem mi3MonthsSavingsChart;
        private System.Windows.Forms.MenuItem mi6MonthsSavingsChart;
        private System.Windows.Forms.MenuItem mi9MonthsSavingsChart;
        private System.Windows.Forms.MenuItem mi12MonthsSavingsChart;
        private System.Windows.Forms.MenuItem miThisYearSavingsChart;
        private System.Windows.Forms.MenuItem miLastYear;
        private System.Windows.Forms.MenuItem miLastYearChart;
        private System.Windows.Forms.MenuItem miLastYearIncomeChart;
        private System.Windows.Forms.MenuItem miLastYearSavingsChart;
        private Microsoft.Samples.PocketAnalyze.Chart chart;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            this.btnBack = new System.Windows.Forms.Button();
            this.lblExpenses = new System.Windows.Forms.Label();
            this.lblExpensesVal = new System.Windows.Forms.Label();
            this.lblSavingsVal = new System.Windows.Forms.Label();
            this.lblSavings = new System.Windows.Forms.Label();
            this.lblIncomeVal = new System.Windows.Forms.Label();
            this.lblIncome = new System.Windows.Forms.Label();
            this.lblAvgDayVal = new System.Windows.Forms.Label();
            this.lblAvgDay = new System.Windows.Forms.Label();
            this.lblPeriod = new System.Windows.Forms.Label();
            this.inputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.miThisMonth = new System.Windows.Forms.MenuItem();
            this.miLastMonth = new System.Windows.Forms.MenuItem();
            this.miLastMonths = new System.Windows.Forms.MenuItem();
            this.mi3Months = new System.Windows.Forms.MenuItem();
            this.mi6Months = new System.Windows.Forms.MenuItem();
            this.mi9Months = new System.Windows.Forms.MenuItem();
            this.mi12Months = new System.Windows.Forms.MenuItem();
            this.miThisYear = new System.Windows.Forms.MenuItem();
            this.miLeastExpensiveThisYear = new System.Windows.Forms.MenuItem();
            this.miMostExpensiveThisYear = new System.Windows.Forms.MenuItem();
            this.miAllThisYear = new System.Windows.Forms.MenuItem();
            this.miLastYear = new System.Windows.Forms.MenuItem();
            this.miAllTime = new System.Windows.Forms.MenuItem();
            this.miCharts = new System.Windows.Forms.MenuItem();
            this.miExpenses = new System.Windows.Forms.MenuItem();
            this.mi3MonthsChart = new System.Windows.Forms.MenuItem();
            this.mi6MonthsChart = new System.Windows.Forms.MenuItem();
            this.mi9MonthsChart = new System.Windows.Forms.MenuItem();
            this.mi12MonthsChart = new System.Windows.Forms.MenuItem();
            this.miThisYearChart = new System.Windows.Forms.MenuItem();
            this.miLastYearChart = new System.Windows.Forms.MenuItem();
            this.miIncome = new System.Windows.Forms.MenuItem();
            this.mi3MonthsIncomeChart = new System.Windows.Forms.MenuItem();
            this.mi6MonthsIncomeChart = new System.Windows.Forms.MenuItem();
            this.mi9MonthsIncomeChart = new System.Windows.Forms.MenuItem();
            this.mi12MonthsIncomeChart = new System.Windows.Forms.MenuItem();
            this.miThisYearIncomeChart = new System.Windows.Forms.MenuItem();
            this.miLastYearIncomeChart = new System.Windows.Forms.MenuItem();
            this.miSavings = new System.Windows.Forms.MenuItem();
            this.mi3MonthsSavingsChart = new System.Windows.Forms.MenuItem();
            this.mi6MonthsSavingsChart = new System.Windows.Forms.MenuItem();
            this.mi9MonthsSavingsChart = new System.Windows.Forms.MenuItem();
            this.mi12MonthsSavingsChart = new System.Windows.Forms.MenuItem();
            this.miThisYearSavingsChart = new System.Windows.Forms.MenuItem();
            this.pictureChart = new System.Windows.Forms.PictureBox();
            this.miLastYearSavingsChart = new System.Windows.Forms.MenuItem();

            this.SuspendLayout();

            // 
            // btnBack
            // 
            this.btnBack.Location = new System.Drawing.Point(87, 207);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(72, 30);
            this.btnBack.TabIndex = 9;
            this.btnBack.Text = "< Back";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // lblExpenses
            // 
            this.lblExpenses.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblExpenses.Location = new System.Drawing.Point(10, 113);
            this.lblExpenses.Name = "lblExpenses";
            this.lblExpenses.Size = new System.Drawing.Size(85, 23);
            this.lblExpenses.Text = "Expenses";
            this.lblExpenses.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblExpensesVal
            // 
            this.lblExpensesVal.Location = new System.Drawing.Point(118, 113);
            this.lblExpensesVal.Name = "lblExpensesVal";
            this.lblExpensesVal.Size = new System.Drawing.Size(113, 23);
            this.lblExpensesVal.Text = "1000000000,00 lei";
            this.lblExpensesVal.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblSavingsVal
            // 
            this.lblSavingsVal.ForeColor = System.Drawing.Color.Green;
            this.lblSavingsVal.Location = new System.Drawing.Point(118, 153);
            this.lblSavingsVal.Name = "lblSavingsVal";
            this.lblSavingsVal.Size = new System.Drawing.Size(113, 23);
            this.lblSavingsVal.Text = "1000000000,00 lei";
            this.lblSavingsVal.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblSavings
            // 
            this.lblSavings.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblSavings.ForeColor = System.Drawing.Color.Green;
            this.lblSavings.Location = new System.Drawing.Point(10, 153);
            this.lblSavings.Name = "lblSavings";
            this.lblSavings.Size = new System.Drawing.Size(85, 23);
            this.lblSavings.Text = "Savings";
            this.lblSavings.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblIncomeVal
            // 
            this.lblIncomeVal.ForeColor = System.Drawing.Color.DarkBlue;
            this.lblIncomeVal.Location = new System.Drawing.Point(118, 93);
            this.lblIncomeVal.Name = "lblIncomeVal";
            this.lblIncomeVal.Size = new System.Drawing.Size(113, 23);
            this.lblIncomeVal.Text = "1000000000,00 lei";
            this.lblIncomeVal.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblIncome
            // 
            this.lblIncome.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblIncome.ForeColor = System.Drawing.Color.DarkBlue;
            this.lblIncome.Location = new System.Drawing.Point(10, 93);
            this.lblIncome.Name = "lblIncome";
            this.lblIncome.Size = new System.Drawing.Size(85, 23);
            this.lblIncome.Text = "Income";
            this.lblIncome.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblAvgDayVal
            // 
            this.lblAvgDayVal.Location = new System.Drawing.Point(118, 133);
            this.lblAvgDayVal.Name = "lblAvgDayVal";
            this.lblAvgDayVal.Size = new System.Drawing.Size(113, 23);
            this.lblAvgDayVal.Text = "1000000000,00 lei";
            this.lblAvgDayVal.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblAvgDay
            // 
            this.lblAvgDay.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblAvgDay.Location = new System.Drawing.Point(10, 133);
            this.lblAvgDay.Name = "lblAvgDay";
            this.lblAvgDay.Size = new System.Drawing.Size(85, 23);
            this.lblAvgDay.Text = "Average/day";
            this.lblAvgDay.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblPeriod
            // 
            this.lblPeriod.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblPeriod.Location = new System.Drawing.Point(10, 46);
            this.lblPeriod.Name = "lblPeriod";
            this.lblPeriod.Size = new System.Drawing.Size(221, 20);
            this.lblPeriod.Text = "Period";
            this.lblPeriod.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            this.mainMenu1.MenuItems.Add(this.miCharts);
            // 
            // menuItem1
            // 
            this.menuItem1.MenuItems.Add(this.miThisMonth);
            this.menuItem1.MenuItems.Add(this.miLastMonth);
            this.menuItem1.MenuItems.Add(this.miLastMonths);
            this.menuItem1.MenuItems.Add(this.miThisYear);
            this.menuItem1.MenuItems.Add(this.miLastYear);
            this.menuItem1.MenuItems.Add(this.miAllTime);
            this.menuItem1.Text = "Statistics";
            // 
            // miThisMonth
            // 
            this.miThisMonth.Text = "This Month";
            this.miThisMonth.Click += new System.EventHandler(this.miThisMonth_Click);
            // 
            // miLastMonth
            // 
            this.miLastMonth.Text = "Previous Month";
            this.miLastMonth.Click += new System.EventHandler(this.miLastMonth_Click);
            // 
            // miLastMonths
            // 
            this.miLastMonths.MenuItems.Add(this.mi3Months);
            this.miLastMonths.MenuItems.Add(this.mi6Months);
            this.miLastMonths.MenuItems.Add(this.mi9Months);
            this.miLastMonths.MenuItems.Add(this.mi12Months);
            this.miLastMonths.Text = "Last Months";
            // 
            // mi3Months
            // 
            this.mi3Months.Text = "3 Months";
            this.mi3Months.Click += new System.EventHandler(this.mi3Months_Click);
            // 
            // mi6Months
            // 
            this.mi6Months.Text = "6 Months";
            this.mi6Months.Click += new System.EventHandler(this.mi6Months_Click);
            // 
            // mi9Months
            // 
            this.mi9Months.Text = "9 Months";
            this.mi9Months.Click += new System.EventHandler(this.mi9Months_Click);
            // 
            // mi12Months
            // 
            this.mi12Months.Text = "12 Months";
            this.mi12Months.Click += new System.EventHandler(this.mi12Months_Click);
            // 
            // miThisYear
            // 
            this.miThisYear.MenuItems.Add(this.miLeastExpensiveThisYear);
            this.miThisYear.MenuItems.Add(this.miMostExpensiveThisYear);
            this.miThisYear.MenuItems.Add(this.miAllThisYear);
            this.miThisYear.Text = "This Year";
            // 
            // miLeastExpensiveThisYear
            // 
            this.miLeastExpensiveThisYear.Text = "Least Expensive Month";
            this.miLeastExpensiveThisYear.Click += new System.EventHandler(this.miLeastExpensiveThisYear_Click);
            // 
            // miMostExpensiveThisYear
            // 
            this.miMostExpensiveThisYear.Text = "Most Expensive Month";
            this.miMostExpensiveThisYear.Click += new System.EventHandler(this.miMostExpensiveThisYear_Click);
            // 
            // miAllThisYear
            // 
            this.miAllThisYear.Text = "All";
            this.miAllThisYear.Click += new System.EventHandler(this.miAllThisYear_Click);
            // 
            // miLastYear
            // 
            this.miLastYear.Text = "Last Year";
            this.miLastYear.Click += new System.EventHandler(this.miLastYear_Click);
            // 
            // miAllTime
            // 
            this.miAllTime.Text = "All Time";
            this.miAllTime.Click += new System.EventHandler(this.miAllTime_Click);
            // 
            // miCharts
            // 
            this.miCharts.MenuItems.Add(this.miExpenses);
            this.miCharts.MenuItems.Add(this.miIncome);
            this.miCharts.MenuItems.Add(this.miSavings);
            this.miCharts.Text = "Charts";
            // 
            // miExpenses
            // 
            this.miExpenses.MenuItems.Add(this.mi3MonthsChart);
            this.miExpenses.MenuItems.Add(this.mi6MonthsChart);
            this.miExpenses.MenuItems.Add(this.mi9MonthsChart);
            this.miExpenses.MenuItems.Add(this.mi12MonthsChart);
            this.miExpenses.MenuItems.Add(this.miThisYearChart);
            this.miExpenses.MenuItems.Add(this.miLastYearChart);
            this.miExpenses.Text = "Expenses";
            // 
            // mi3MonthsChart
            // 
            this.mi3MonthsChart.Text = "Last 3 Months";
            this.mi3MonthsChart.Click += new System.EventHandler(this.mi3MonthsChart_Click);
            // 
            // mi6MonthsChart
            // 
            this.mi6MonthsChart.Text = "Last 6 Months";
            this.mi6MonthsChart.Click += new System.EventHandler(this.mi6MonthsChart_Click);
            // 
            // mi9MonthsChart
            // 
            this.mi9MonthsChart.Text = "Last 9 Months";
            this.mi9MonthsChart.Click += new System.EventHandler(this.mi9MonthsChart_Click);
            // 
            // mi12MonthsChart
            // 
            this.mi12MonthsChart.Text = "Last 12 Months";
            this.mi12MonthsChart.Click += new System.EventHandler(this.mi12MonthsChart_Click);
            // 
            // miThisYearChart
            // 
            this.miThisYearChart.Text = "This Year";
            this.miThisYearChart.Click += new System.EventHandler(this.miThisYearChart_Click);
            // 
            // miLastYearChart
            // 
            this.miLastYearChart.Text = "Last Year";
            this.miLastYearChart.Click += new System.EventHandler(this.miLastYearChart_Click);
            // 
            // miIncome
            // 
            this.miIncome.MenuItems.Add(this.mi3MonthsIncomeChart);
            this.miIncome.MenuItems.Add(this.mi6MonthsIncomeChart);
            this.miIncome.MenuItems.Add(this.mi9MonthsIncomeChart);
            this.miIncome.MenuItems.Add(this.mi12MonthsIncomeChart);
            this.miIncome.MenuItems.Add(this.miThisYearIncomeChart);
            this.miIncome.MenuItems.Add(this.miLastYearIncomeChart);
            this.miIncome.Text = "Income";
            // 
            // mi3MonthsIncomeChart
            // 
            this.mi3MonthsIncomeChart.Text = "Last 3 Months";
            this.mi3MonthsIncomeChart.Click += new System.EventHandler(this.mi3MonthsIncomeChart_Click);
            // 
            // mi6MonthsIncomeChart
            // 
            this.mi6MonthsIncomeChart.Text = "Last 6 Months";
            this.mi6MonthsIncomeChart.Click += new System.EventHandler(this.mi6MonthsIncomeChart_Click);
            // 
            // mi9MonthsIncomeChart
            // 
            this.mi9MonthsIncomeChart.Text = "Last 9 Months";
            this.mi9MonthsIncomeChart.Click += new System.EventHandler(this.mi9MonthsIncomeChart_Click);
            // 
            // mi12MonthsIncomeChart
            // 
            this.mi12MonthsIncomeChart.Text = "Last 12 Months";
            this.mi12MonthsIncomeChart.Click += new System.EventHandler(this.mi12MonthsIncomeChart_Click);
            // 
            // miThisYearIncomeChart
            // 
            this.miThisYearIncomeChart.Text = "This Year";
            this.miThisYearIncomeChart.Click += new System.EventHandler(this.miThisYearIncomeChart_Click);
            // 
            // miLastYearIncomeChart
            // 
            this.miLastYearIncomeChart.Text = "Last Year";
            this.miLastYearIncomeChart.Click += new System.EventHandler(this.miLastYearIncomeChart_Click);
            // 
            // miSavings
            // 
            this.miSavings.MenuItems.Add(this.mi3MonthsSavingsChart);
            this.miSavings.MenuItems.Add(this.mi6MonthsSavingsChart);
            this.miSavings.MenuItems.Add(this.mi9MonthsSavingsChart);
            this.miSavings.MenuItems.Add(this.mi12MonthsSavingsChart);
            this.miSavings.MenuItems.Add(this.miThisYearSavingsChart);
            this.miSavings.MenuItems.Add(this.miLastYearSavingsChart);
            this.miSavings.Text = "Savings (+ only)";
            // 
            // mi3MonthsSavingsChart
            // 
            this.mi3MonthsSavingsChart.Text = "Last 3 Months";
            this.mi3MonthsSavingsChart.Click += new System.EventHandler(this.mi3MonthsSavingsChart_Click);
            // 
            // mi6MonthsSavingsChart
            // 
            this.mi6MonthsSavingsChart.Text = "Last 6 Months";
            this.mi6MonthsSavingsChart.Click += new System.EventHandler(this.mi6MonthsSavingsChart_Click);
            // 
            // mi9MonthsSavingsChart
            // 
            this.mi9MonthsSavingsChart.Text = "Last 9 Months";
            this.mi9MonthsSavingsChart.Click += new System.EventHandler(this.mi9MonthsSavingsChart_Click);
            // 
            // mi12MonthsSavingsChart
            // 
            this.mi12MonthsSavingsChart.Text = "Last 12 Months";
            this.mi12MonthsSavingsChart.Click += new System.EventHandler(this.mi12MonthsSavingsChart_Click);
            // 
            // miThisYearSavingsChart
            // 
            this.miThisYearSavingsChart.Text = "This Year";
            this.miThisYearSavingsChart.Click += new System.EventHandler(this.miThisYearSavingsChart_Click);
            // 
            // pictureChart
            // 
            this.pictureChart.BackColor = System.Drawing.Color.Silver;
            this.pictureChart.Location = new System.Drawing.Point(3, 3);
            this.pictureChart.Name = "pictureChart";
            this.pictureChart.Size = new System.Drawing.Size(234, 25);
            this.miLastYearSavingsChart.Text = "Last Year";
            this.miLastYearSavingsChart.Click += new System.EventHandler(this.miLastYearSavingsChart_Click);
            // 
            // FrmStatistics
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.pictureChart);
            this.Controls.Add(this.lblPeriod);
            this.Controls.Add(this.lblAvgDayVal);
            this.Controls.Add(this.lblAvgDay);
            this.Controls.Add(this.lblIncomeVal);
            this.Controls.Add(this.lblIncome);
            this.Controls.Add(this.lblSavingsVal);
            this.Controls.Add(this.lblSavings);
            this.Controls.Add(this.lblExpensesVal);
            this.Controls.Add(this.lblExpenses);
            this.Controls.Add(this.btnBack);
            this.Menu = this.mainMenu1;
            this.Name = "FrmStatistics";
            this.Text = "Expense Statistics";
            this.Activated += new System.EventHandler(this.FrmStatistics_Activated);
            this.Resize += new System.EventHandler(this.FrmStatistics_Resize);
            
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Whole scale factors for the layout methods; they stay 1 until the constructor reads the
        /// screen dpi.
        /// </summary>
        private int w = 1;
        private int h = 1;

        public FrmStatistics()
        {
            InitializeComponent();

            // Read after InitializeComponent; the Display methods multiply the 96-dpi coordinates
            // by these.
            w = (int)FormUtils.ScaleFactor.Width;
            h = (int)FormUtils.ScaleFactor.Height;

            // The designer code does not create the chart. Its 10 by 10 size is replaced by
            // pictureChart's size before every paint.
            chart = new Microsoft.Samples.PocketAnalyze.Chart(10, 10);
            chart.BarChart = true;
        }

        /// <summary>
        /// Reset form values
        /// </summary>
        public void ResetForm()
        {
            // Every value shows the base currency name after the number, formatted with N in the
            // current culture.
            string currency = Cache.Instance.BaseCurrency.Name;

            lblPeriod.Text = string.Empty;
            lblExpensesVal.Text = string.Format("{0:N} {1}", 0, currency);
            lblSavingsVal.Text = string.Format("{0:N} {1}", 0, currency);
            lblIncomeVal.Text = string.Format("{0:N} {1}", 0, currency);
            lblAvgDayVal.Text = string.Format("{0:N} {1}", 0, currency);
            
            // The chart stays hidden until a chart menu item is chosen.
            pictureChart.Visible = false;
        }

        #region Events
        private void btnBack_Click(object sender, EventArgs e)
        {
            FormUtils.PreviousForm(this);
        }

        private void FrmStatistics_Activated(object sender, EventArgs e)
        {
            // Nothing on this form takes text, so the input panel is turned off each time the form
            // is activated.
            inputPanel.Enabled = false;
        }

        /// <summary>
        /// lastResizeOrientation starts at the enum's default, which can equal the current
        /// orientation; this flag forces the first layout anyway.
        /// </summary>
        private bool firstResizeEvent = true;
        private ScreenOrientation lastResizeOrientation;

        private void FrmStatistics_Resize(object sender, EventArgs e)
        {
            // Later resizes with the same orientation are ignored, so the controls are only moved
            // on the first resize or a rotation.
            if (SystemSettings.ScreenOrientation != lastResizeOrientation || firstResizeEvent)
            {
                firstResizeEvent = false;
                lastResizeOrientation = SystemSettings.ScreenOrientation;

                this.SuspendLayout();

                Rectangle r = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
                // A square screen is checked first, since it has its own layout at any angle.
                if (r.Width == System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height)
                {
                    DisplayInSquareMode();
                }
                else if (lastResizeOrientation == ScreenOrientation.Angle0 || lastResizeOrientation == ScreenOrientation.Angle180)
                {
                    DisplayInPortraitMode();
                }
                else
                {
                    DisplayInLandscapeMode();
                }

                // The chart is redrawn at the new pictureChart size, since its old image has the
                // previous size.
                RepaintChart();

                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Rows of 20 units from y 45; the chart band (y 30 to 145) lies over the value rows, and
        /// ShowStatisticResults hides it when the totals are shown.
        /// </summary>
        private void DisplayInSquareMode()
        {
            // btnBack
            btnBack.Location = new System.Drawing.Point(87 * w, 149 * h);
            btnBack.Size = new System.Drawing.Size(72 * w, 30 * h);

            // lblIncome
            lblIncome.Location = new System.Drawing.Point(10 * w, 45 * h);
            lblIncome.Size = new System.Drawing.Size(85 * w, 23 * h);

            // lblIncomeVal
            lblIncomeVal.Location = new System.Drawing.Point(118 * w, 45 * h);
            lblIncomeVal.Size = new System.Drawing.Size(113 * w, 23 * h);

            // lblSavingsVal
            lblSavingsVal.Location = new System.Drawing.Point(118 * w, 105 * h);
            lblSavingsVal.Size = new System.Drawing.Size(113 * w, 23 * h);

            // lblSavings
            lblSavings.Location = new System.Drawing.Point(10 * w, 105 * h);
            lblSavings.Size = new System.Drawing.Size(85 * w, 23 * h);

            // lblAvgDayVal
            lblAvgDayVal.Location = new System.Drawing.Point(118 * w, 85 * h);
            lblAvgDayVal.Size = new System.Drawing.Size(113 * w, 23 * h);

            // lblAvgDay
            lblAvgDay.Location = new System.Drawing.Point(10 * w, 85 * h);
            lblAvgDay.Size = new System.Drawing.Size(85 * w, 23 * h);

            // lblExpensesVal
            lblExpensesVal.Location = new System.Drawing.Point(118 * w, 65 * h);
            lblExpensesVal.Size = new System.Drawing.Size(113 * w, 23 * h);

            // lblExpenses
            lblExpenses.Location = new System.Drawing.Point(10 * w, 65 * h);
            lblExpenses.Size = new System.Drawing.Size(85 * w, 23 * h);

            // lblPeriod
            lblPeriod.Location = new System.Drawing.Point(10 * w, 10 * h);
            lblPeriod.Size = new System.Drawing.Size(221 * w, 20 * h);
            
            // pictureChart
            pictureChart.Location = new System.Drawing.Point(0, 30 * h);
            // x stays 0 at any dpi; the width spans the whole 240-unit form.
            pictureChart.Size = new System.Drawing.Size(240 * w, 115 * h);
        }

        /// <summary>
        /// The square layout moved 40 units right to centre it on a 320-wide screen: 10 becomes 50
        /// and 118 becomes 158.
        /// </summary>
        private void DisplayInLandscapeMode()
        {
            // lblPeriod
            lblPeriod.Location = new System.Drawing.Point(50 * w, 10 * h);
            lblPeriod.Size = new System.Drawing.Size(221 * w, 20 * h);

            // lblExpensesVal
            lblExpensesVal.Location = new System.Drawing.Point(158 * w, 65 * h);
            lblExpensesVal.Size = new System.Drawing.Size(113 * w, 23 * h);

            // lblExpenses
            lblExpenses.Location = new System.Drawing.Point(50 * w, 65 * h);
            lblExpenses.Size = new System.Drawing.Size(85 * w, 23 * h);

            // lblAvgDay
            lblAvgDay.Location = new System.Drawing.Point(50 * w, 85 * h);
            lblAvgDay.Size = new System.Drawing.Size(85 * w, 23 * h);

            // lblAvgDayVal
            lblAvgDayVal.Location = new System.Drawing.Point(158 * w, 85 * h);
            lblAvgDayVal.Size = new System.Drawing.Size(113 * w, 23 * h);

            // lblSavingsVal
            lblSavingsVal.Location = new System.Drawing.Point(158 * w, 105 * h);
            lblSavingsVal.Size = new System.Drawing.Size(113 * w, 23 * h);

            // lblSavings
            lblSavings.Location = new System.Drawing.Point(50 * w, 105 * h);
            lblSavings.Size = new System.Drawing.Size(85 * w, 23 * h);

            // lblIncomeVal
            lblIncomeVal.Location = new System.Drawing.Point(158 * w, 45 * h);
            lblIncomeVal.Size = new System.Drawing.Size(113 * w, 23 * h);

            // lblIncome
            lblIncome.Location = new System.Drawing.Point(50 * w, 45 * h);
            lblIncome.Size = new System.Drawing.Size(85 * w, 23 * h);

            // btnBack
            btnBack.Location = new System.Drawing.Point(124 * w, 149 * h);
            btnBack.Size = new System.Drawing.Size(72 * w, 30 * h);

            // pictureChart
            pictureChart.Location = new System.Drawing.Point(0, 30 * h);
            pictureChart.Size = new System.Drawing.Size(320 * w, 115 * h);
        }

        /// <summary>
        /// The square rows moved 8 units down (45 becomes 53), with a taller 175-unit chart and the
        /// Back button at 217.
        /// </summary>
        private void DisplayInPortraitMode()
        {
            // btnBack
            btnBack.Location = new System.Drawing.Point(87 * w, 217 * h);
            btnBack.Size = new System.Drawing.Size(72 * w, 30 * h);

            // lblIncome
            lblIncome.Location = new System.Drawing.Point(10 * w, 53 * h);
            lblIncome.Size = new System.Drawing.Size(85 * w, 23 * h);

            // lblIncomeVal
            lblIncomeVal.Location = new System.Drawing.Point(118 * w, 53 * h);
            lblIncomeVal.Size = new System.Drawing.Size(113 * w, 23 * h);

            // lblSavingsVal
            lblSavingsVal.Location = new System.Drawing.Point(118 * w, 113 * h);
            lblSavingsVal.Size = new System.Drawing.Size(113 * w, 23 * h);

            // lblSavings
            lblSavings.Location = new System.Drawing.Point(10 * w, 113 * h);
            lblSavings.Size = new System.Drawing.Size(85 * w, 23 * h);

            // lblAvgDayVal
            lblAvgDayVal.Location = new System.Drawing.Point(118 * w, 93 * h);
            lblAvgDayVal.Size = new System.Drawing.Size(113 * w, 23 * h);

            // lblAvgDay
            lblAvgDay.Location = new System.Drawing.Point(10 * w, 93 * h);
            lblAvgDay.Size = new System.Drawing.Size(85 * w, 23 * h);

            // lblExpensesVal
            lblExpensesVal.Location = new System.Drawing.Point(118 * w, 73 * h);
            lblExpensesVal.Size = new System.Drawing.Size(113 * w, 23 * h);

            // lblExpenses
            lblExpenses.Location = new System.Drawing.Point(10 * w, 73 * h);
            lblExpenses.Size = new System.Drawing.Size(85 * w, 23 * h);

            // lblPeriod
            lblPeriod.Location = new System.Drawing.Point(10 * w, 10 * h);
            lblPeriod.Size = new System.Drawing.Size(221 * w, 20 * h);

            // pictureChart
            pictureChart.Location = new System.Drawing.Point(0, 30 * h);
            pictureChart.Size = new System.Drawing.Size(240 * w, 175 * h);
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Handle an exception.
        /// </summary>
        /// <param name="x">The exception to handle.</param>
        private void HandleException(Exception x)
        {
            // Messages of PpcExpenseException are shown to the user as they are. Any other
            // exception gets a general message and is logged.
            if (x is PpcExpenseException)
            {
                MessageBox.Show(x.Message, "Warning", MessageBoxButtons.OK,
                    MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
            else
            {
                MessageBox.Show("Error getting data!", "Error", MessageBoxButtons.OK,
                    MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
                Logging.Write(x);
            }
        }

        /// <summary>
        /// Shows statistic values.
        /// </summary>
        public void ShowStatisticResults(DateTime from, DateTime to, double expenses, 
            double savings, double income, double avgD)
        {
            // Pending messages are handled first, so the screen repaints before the labels change.
            Application.DoEvents();

            this.SuspendLayout();

            // Hidden so the chart does not lie over the totals.
            pictureChart.Visible = false;

            // Callers pass the same DateTime for a single month, so the label shows one month
            // rather than a range.
            if (from.CompareTo(to) == 0)
            {
                lblPeriod.Text = from.ToString("MMMM' 'yyyy");
            }
            else
            {
                lblPeriod.Text = string.Format("{0} - {1}", from.ToString("MMMM' 'yyyy"), 
                    to.ToString("MMMM' 'yyyy"));
            }

            string currency = Cache.Instance.BaseCurrency.Name;

            lblExpensesVal.Text = string.Format("{0:N} {1}", expenses, currency);
            lblSavingsVal.Text = string.Format("{0:N} {1}", savings, currency);
            lblIncomeVal.Text = string.Format("{0:N} {1}", income, currency);
            lblAvgDayVal.Text = string.Format("{0:N} {1}", avgD, currency);

            this.ResumeLayout();
        }

        private void miThisMonth_Click(object sender, EventArgs e)
        {
            Application.DoEvents();

            // The cursor is reset after the catch, so it also goes back when the statistics fail.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                double expenses, savings, income, avgD;
                Statistics.ThisMonth(out expenses, out savings, out income, out avgD);
                // Only the month and year of now reach the label.
                DateTime date = DateTime.Now;
                ShowStatisticResults(date, date, expenses, savings, income, avgD);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            Cursor.Current = Cursors.Default;
        }

        private void miLastMonth_Click(object sender, EventArgs e)
        {
            Application.DoEvents();

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                double expenses, savings, income, avgD;
                Statistics.LastMonth(out expenses, out savings, out income, out avgD);
                // AddMonths clamps the day, so on the 31st it lands on the last day of the
                // previous month, still in that month.
                DateTime date = DateTime.Now.AddMonths(-1);
                ShowStatisticResults(date, date, expenses, savings, income, avgD);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            Cursor.Current = Cursors.Default;
        }

        private void mi3Months_Click(object sender, EventArgs e)
        {
            Application.DoEvents();

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                double expenses, savings, income, avgD;
                // Two months back plus the current month makes 3, so the label spans the same
                // months as LastMonths(3); the 6, 9 and 12 items follow the same rule.
                DateTime ml = DateTime.Now.AddMonths(-2);
                DateTime mh = DateTime.Now;
                Statistics.LastMonths(3, out expenses, out savings, out income, out avgD);
                ShowStatisticResults(ml, mh, expenses, savings, income, avgD);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            Cursor.Current = Cursors.Default;
        }

        private void mi6Months_Click(object sender, EventArgs e)
        {
            Application.DoEvents();
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                double expenses, savings, income, avgD;
                DateTime ml = DateTime.Now.AddMonths(-5);
                DateTime mh = DateTime.Now;
                Statistics.LastMonths(6, out expenses, out savings, out income, out avgD);
                ShowStatisticResults(ml, mh, expenses, savings, income, avgD);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            Cursor.Current = Cursors.Default;
        }

        private void mi9Months_Click(object sender, EventArgs e)
        {
            Application.DoEvents();
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                double expenses, savings, income, avgD;
                DateTime ml = DateTime.Now.AddMonths(-8);
                DateTime mh = DateTime.Now;
                Statistics.LastMonths(9, out expenses, out savings, out income, out avgD);
                ShowStatisticResults(ml, mh, expenses, savings, income, avgD);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            Cursor.Current = Cursors.Default;
        }

        private void mi12Months_Click(object sender, EventArgs e)
        {
            Application.DoEvents();
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                double expenses, savings, income, avgD;
                DateTime ml = DateTime.Now.AddMonths(-11);
                DateTime mh = DateTime.Now;
                Statistics.LastMonths(12, out expenses, out savings, out income, out avgD);
                ShowStatisticResults(ml, mh, expenses, savings, income, avgD);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            Cursor.Current = Cursors.Default;
        }

        private void miMostExpensiveThisYear_Click(object sender, EventArgs e)
        {
            Application.DoEvents();

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                double expenses, savings, income, avgD;
                // Set by Statistics to the month it picked, and shown as the label.
                DateTime month;
                Statistics.MostExpensiveMonthThisYear(out month, out expenses, 
                    out savings, out income, out avgD);
                ShowStatisticResults(month, month, expenses, savings, income, avgD);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            Cursor.Current = Cursors.Default;
        }

        private void miLeastExpensiveThisYear_Click(object sender, EventArgs e)
        {
            Application.DoEvents();

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                double expenses, savings, income, avgD;
                DateTime month;
                Statistics.LeastExpensiveMonthThisYear(out month, out expenses, 
                    out savings, out income, out avgD);
                ShowStatisticResults(month, month, expenses, savings, income, avgD);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            Cursor.Current = Cursors.Default;
        }

        private void miAllThisYear_Click(object sender, EventArgs e)
        {
            Application.DoEvents();
            Cursor.Current = Cursors.WaitCursor;
            double expenses, savings, income, avgD;
            // From January 1 of this year up to now.
            DateTime ml = new DateTime(DateTime.Now.Year, 1, 1);
            DateTime mh = DateTime.Now;
            try
            {
                Statistics.AllYear(ml, mh, out expenses, out savings, out income, out avgD);
                ShowStatisticResults(ml, mh, expenses, savings, income, avgD);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            Cursor.Current = Cursors.Default;
        }

        private void miLastYear_Click(object sender, EventArgs e)
        {
            Application.DoEvents();
            Cursor.Current = Cursors.WaitCursor;
            double expenses, savings, income, avgD;
            DateTime ml, mh;
            // January 1 to December 31 of last year; the label reads January to December.
            ml = new DateTime(DateTime.Now.Year - 1, 1, 1);
            mh = new DateTime(DateTime.Now.Year - 1, 12, 31);
            try
            {
                Statistics.AllYear(ml, mh, out expenses, out savings, out income, out avgD);
                ShowStatisticResults(ml, mh, expenses, savings, income, avgD);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            Cursor.Current = Cursors.Default;
        }

        private void miAllTime_Click(object sender, EventArgs e)
        {
            Application.DoEvents();
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                double expenses, savings, income, avgD;
                DateTime from, to;
                // AllTime also returns the first and last dates it covered, used for the label.
                Statistics.AllTime(out expenses, out savings, out income, out avgD, 
                    out from, out to);
                ShowStatisticResults(from, to, expenses, savings, income, avgD);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            Cursor.Current = Cursors.Default;
        }
        #endregion

        #region Charts
        /// <summary>
        /// Repaint the chart only if it has values.
        /// </summary>
        private void RepaintChart()
        {
            // chart.HasValues is false until a chart item was chosen, so a rotation before that
            // paints nothing.
            if (chart != null && chart.HasValues)
            {
                this.SuspendLayout();

                chart.Size = pictureChart.Size;
                pictureChart.Image = chart.Paint();

                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Update chart data.
        /// </summary>
        private void UpdateChartData(Charts.ChartDataType dataType, 
            DateTime from, DateTime to, List<Entities.Expense> expenses)
        {
            // Cleared first, so values from the last chart do not stay in the new one.
            chart.Clear();
            double[] vals = Charts.ChartData(dataType, from, to, expenses);

            if (vals != null && vals.Length > 0)
            {
                chart.AddValues(vals, string.Empty);
            }
            else
            {
                // A period with no data still gets one zero value, so the chart is never left
                // empty.
                chart.AddValues(new double[] { 0 }, string.Empty);
            }
        }

        /// <summary>
        /// Show chart pictures
        /// </summary>
        private void ShowChart(Charts.ChartDataType dataType, DateTime from, DateTime to)
        {
            Application.DoEvents();

            Cursor.Current = Cursors.WaitCursor;

            this.SuspendLayout();

            try
            {
                // Only the expenses between from and to are read, once per chart.
                List<Entities.Expense> expenses = IO.GetExpenses(from, to);
                UpdateChartData(dataType, from, to, expenses);
                // Sized to the picture box each time, since a rotation may have changed it since
                // the last paint.
                chart.Size = pictureChart.Size;
                pictureChart.Image = chart.Paint();

                pictureChart.Visible = true;

                // Always shown as a range, even when from and to fall in the same month.
                lblPeriod.Text = string.Format("{0} - {1}",
                    from.ToString("MMMM' 'yyyy"), to.ToString("MMMM' 'yyyy"));

            }
            catch (Exception ex)
            {
                HandleException(ex);
            }

            // Outside the try, so layout resumes even when reading or painting fails.
            this.ResumeLayout();

            Cursor.Current = Cursors.Default;
        }

        private void mi3MonthsChart_Click(object sender, EventArgs e)
        {
            DateTime mh = DateTime.Now;
            // The range starts on day 1 of the month two months back. With the current month being
            // month 5, the chart covers months 3, 4 and 5 in full. The 6, 9 and 12 month items use
            // -5, -8 and -11.
            DateTime tmp = DateTime.Now.AddMonths(-2);
            ShowChart(Charts.ChartDataType.Expenses, new DateTime(tmp.Year, tmp.Month, 1), mh);
        }

        private void mi6MonthsChart_Click(object sender, EventArgs e)
        {
            DateTime mh = DateTime.Now;
            DateTime tmp = DateTime.Now.AddMonths(-5);
            ShowChart(Charts.ChartDataType.Expenses, new DateTime(tmp.Year, tmp.Month, 1), mh);
        }

        private void mi9MonthsChart_Click(object sender, EventArgs e)
        {
            DateTime mh = DateTime.Now;
            DateTime tmp = DateTime.Now.AddMonths(-8);
            ShowChart(Charts.ChartDataType.Expenses, new DateTime(tmp.Year, tmp.Month, 1), mh);
        }

        private void mi12MonthsChart_Click(object sender, EventArgs e)
        {
            DateTime mh = DateTime.Now;
            DateTime tmp = DateTime.Now.AddMonths(-11);
            ShowChart(Charts.ChartDataType.Expenses, new DateTime(tmp.Year, tmp.Month, 1), mh);
        }

        private void miThisYearChart_Click(object sender, EventArgs e)
        {
            DateTime m1 = new DateTime(DateTime.Now.Year, 1, 1);
            DateTime m2 = DateTime.Now;
            ShowChart(Charts.ChartDataType.Expenses, m1, m2);
        }

        private void miLastYearChart_Click(object sender, EventArgs e)
        {
            DateTime m1, m2;
            m1 = new DateTime(DateTime.Now.Year - 1, 1, 1);
            // Midnight at the start of December 31 of last year.
            m2 = new DateTime(DateTime.Now.Year - 1, 12, 31);
            ShowChart(Charts.ChartDataType.Expenses, m1, m2);
        }

        private void mi3MonthsIncomeChart_Click(object sender, EventArgs e)
        {
            DateTime mh = DateTime.Now;
            DateTime tmp = DateTime.Now.AddMonths(-2);
            ShowChart(Charts.ChartDataType.Income, new DateTime(tmp.Year, tmp.Month, 1), mh);
        }

        private void mi6MonthsIncomeChart_Click(object sender, EventArgs e)
        {
            DateTime mh = DateTime.Now;
            DateTime tmp = DateTime.Now.AddMonths(-5);
            ShowChart(Charts.ChartDataType.Income, new DateTime(tmp.Year, tmp.Month, 1), mh);
        }

        private void mi9MonthsIncomeChart_Click(object sender, EventArgs e)
        {
            DateTime mh = DateTime.Now;
            DateTime tmp = DateTime.Now.AddMonths(-8);
            ShowChart(Charts.ChartDataType.Income, new DateTime(tmp.Year, tmp.Month, 1), mh);
        }

        private void mi12MonthsIncomeChart_Click(object sender, EventArgs e)
        {
            DateTime mh = DateTime.Now;
            DateTime tmp = DateTime.Now.AddMonths(-11);
            ShowChart(Charts.ChartDataType.Income, new DateTime(tmp.Year, tmp.Month, 1), mh);
        }

        private void miThisYearIncomeChart_Click(object sender, EventArgs e)
        {
            DateTime m1 = new DateTime(DateTime.Now.Year, 1, 1);
            DateTime m2 = DateTime.Now;
            ShowChart(Charts.ChartDataType.Income, m1, m2);
        }

        private void miLastYearIncomeChart_Click(object sender, EventArgs e)
        {
            DateTime m1, m2;
            m1 = new DateTime(DateTime.Now.Year - 1, 1, 1);
            m2 = new DateTime(DateTime.Now.Year - 1, 12, 31);
            ShowChart(Charts.ChartDataType.Income, m1, m2);
        }

        private void mi3MonthsSavingsChart_Click(object sender, EventArgs e)
        {
            DateTime mh = DateTime.Now;
            DateTime tmp = DateTime.Now.AddMonths(-2);
            // SavingsOnlyPositives matches the "Savings (+ only)" menu.
            ShowChart(Charts.ChartDataType.SavingsOnlyPositives, new DateTime(tmp.Year, tmp.Month, 1), mh);
        }

        private void mi6MonthsSavingsChart_Click(object sender, EventArgs e)
        {
            DateTime mh = DateTime.Now;
            DateTime tmp = DateTime.Now.AddMonths(-5);
            ShowChart(Charts.ChartDataType.SavingsOnlyPositives, new DateTime(tmp.Year, tmp.Month, 1), mh);
        }

        private void mi9MonthsSavingsChart_Click(object sender, EventArgs e)
        {
            DateTime mh = DateTime.Now;
            DateTime tmp = DateTime.Now.AddMonths(-8);
            ShowChart(Charts.ChartDataType.SavingsOnlyPositives, new DateTime(tmp.Year, tmp.Month, 1), mh);
        }

        private void mi12MonthsSavingsChart_Click(object sender, EventArgs e)
        {
            DateTime mh = DateTime.Now;
            DateTime tmp = DateTime.Now.AddMonths(-11);
            ShowChart(Charts.ChartDataType.SavingsOnlyPositives, new DateTime(tmp.Year, tmp.Month, 1), mh);
        }

        private void miThisYearSavingsChart_Click(object sender, EventArgs e)
        {
            DateTime m1 = new DateTime(DateTime.Now.Year, 1, 1);
            DateTime m2 = DateTime.Now;
            ShowChart(Charts.ChartDataType.SavingsOnlyPositives, m1, m2);
        }

        private void miLastYearSavingsChart_Click(object sender, EventArgs e)
        {
            DateTime m1, m2;
            m1 = new DateTime(DateTime.Now.Year - 1, 1, 1);
            m2 = new DateTime(DateTime.Now.Year - 1, 12, 31);
            ShowChart(Charts.ChartDataType.SavingsOnlyPositives, m1, m2);
        }
        #endregion
    }

}
