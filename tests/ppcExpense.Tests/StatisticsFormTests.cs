/*
 * Opens the statistics form through the report's statistics button, over expenses of 30 and income
 * of 100 this month and rent of 620 and income of 1000 on the first of the previous month. Each
 * period menu item fills the period, income, expenses, daily average and savings labels. The chart
 * items draw bars for the last three months into pictureChart.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace ppcExpense.Tests
{
    public class StatisticsFormTests
    {
        private static readonly DateTime Today = DateTime.Now.Date;
        /// <summary>
        /// AddMonths crosses the year, so in January this is the first of December of the year
        /// before.
        /// </summary>
        private static readonly DateTime PreviousMonth = new DateTime(Today.Year, Today.Month, 1).AddMonths(-1);

        private FrmStatistics form;

        public StatisticsFormTests()
        {
            TestFiles.Reset();
            TestFiles.WriteRepository(
                TestFiles.Record(Today, "Food", "Groceries", "30", "this month"),
                TestFiles.Record(Today, "Income", "Salary", "100", "this month"),
                TestFiles.Record(PreviousMonth, "Home", "Rent", "620", "previous month"),
                TestFiles.Record(PreviousMonth, "Income", "Salary", "1000", "previous month"));

            // More > on the report resets the statistics form.
            TestFiles.Get<Button>(TestFiles.OpenReport(), "btnStatistic").PerformClick();
            form = FormUtils.StatisticsForm;
        }

        private string Label(string name)
        {
            return TestFiles.Get<Label>(form, name).Text;
        }

        [Fact]
        public void Statistics_ShowPeriodIncomeExpensesAverageAndSavings()
        {
            TestFiles.Get<MenuItem>(form, "miThisMonth").PerformClick();
            Assert.Equal(Today.ToString("MMMM' 'yyyy"), Label("lblPeriod"));
            Assert.Equal("100.00 EUR", Label("lblIncomeVal"));
            Assert.Equal("30.00 EUR", Label("lblExpensesVal"));
            // The average divides by the days so far this month. On the 1st it is the whole 30.00.
            Assert.Equal(string.Format("{0:N} EUR", 30.0 / Today.Day), Label("lblAvgDayVal"));
            Assert.Equal("70.00 EUR", Label("lblSavingsVal"));

            TestFiles.Get<MenuItem>(form, "miLastMonth").PerformClick();
            // For last month, the average divides 620 by every day of that month.
            Assert.Equal(string.Format("{0:N} EUR", 620.0 / DateTime.DaysInMonth(PreviousMonth.Year, PreviousMonth.Month)), Label("lblAvgDayVal"));

            TestFiles.Get<MenuItem>(form, "miAllTime").PerformClick();
            Assert.Equal("1,100.00 EUR", Label("lblIncomeVal"));
            Assert.Equal("650.00 EUR", Label("lblExpensesVal"));
            // Savings is 1100 - 650 = 450.
            Assert.Equal("450.00 EUR", Label("lblSavingsVal"));
        }

        [Fact]
        public void Charts_DrawTheMonthsOfThePeriod()
        {
            PictureBox pictureChart = TestFiles.Get<PictureBox>(form, "pictureChart");
            Assert.False(pictureChart.Visible);

            TestFiles.Get<MenuItem>(form, "mi3MonthsSavingsChart").PerformClick();

            Assert.True(pictureChart.Visible);
            Assert.NotNull(pictureChart.Image);
            Assert.Equal(Today.AddMonths(-2).ToString("MMMM' 'yyyy") + " - " + Today.ToString("MMMM' 'yyyy"), Label("lblPeriod"));
            Microsoft.Samples.PocketAnalyze.Chart chart = TestFiles.Get<Microsoft.Samples.PocketAnalyze.Chart>(form, "chart");
            // A bar per month: income less expenses, 0 where that is negative.
            Assert.Equal(new double[] { 0, 380, 70 }, (double[])TestFiles.Get<System.Collections.ArrayList>(chart, "values")[0]);

            // With no data the scale still reads 0, left of the axis.
            TestFiles.WriteRepository();
            TestFiles.Get<MenuItem>(form, "mi3MonthsIncomeChart").PerformClick();
            Bitmap image = (Bitmap)pictureChart.Image;
            bool labelled = false;
            // Scans the strip left of the axis for any pixel that differs from the top-left one,
            // which means something was drawn there.
            for (int x = 0; x < 21 * (int)FormUtils.ScaleFactor.Width; x++)
                for (int y = 0; y < image.Height; y++)
                    labelled |= image.GetPixel(x, y) != image.GetPixel(0, 0);
            Assert.True(labelled);
        }
    }
}
