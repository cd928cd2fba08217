/*
 * Tests the logic layer directly: Settings editing and saving the settings file, IO reading and
 * writing the tab-separated data file, backup, restore and export, the Statistics and Charts
 * totals, and Logging. Every test starts from reset files, so the expected values rest on the
 * default settings: nine types, Food holding Groceries and Restaurant, base EUR with USD and GBP,
 * and Transport as the second button. Tests that need exact data write the data file's lines
 * through TestFiles.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Entities;
using Logic;
using Utils;
using Xunit;

namespace ppcExpense.Tests
{
    public class LogicTests
    {
        /// <summary>
        /// Midnight today, so it matches the date-only values that the data file holds.
        /// </summary>
        private static readonly DateTime Today = DateTime.Now.Date;

        public LogicTests()
        {
            TestFiles.Reset();
        }

        private static Expense NewExpense(DateTime date, string type, string subType, double amount, string notes)
        {
            // Id stays 0 here; IO fills in ids only when it reads entries.
            return new Expense { Date = date, Type = type, SubType = subType, Amount = amount, Notes = notes };
        }

        [Fact]
        public void Settings_EditsTheTypesButtonsAndCurrenciesAndSavesThem()
        {
            Settings settings = new Settings();
            Assert.Equal(9, settings.Types.Count);
            Assert.Equal(new[] { "Groceries", "Restaurant" }, settings.SubTypes["Food"]);

            // Snacks added twice is kept once; removing Groceries leaves Restaurant and Snacks.
            settings.AddSubType("Food", "Snacks");
            settings.AddSubType("Food", "Snacks");
            settings.RemoveSubType("Food", "Groceries");
            // Renaming the first button from Food to Meals moves Food's subtypes to Meals. The
            // null name for the second button is the case checked at the end of the test.
            settings.UpdateCustomButtonsXml("Meals", true, null, false, "Home", true, "Health", true, "Clothes", true,
                "Fun", true, "Phone", true, "Other", true, "Income", true);
            settings.UpdateBaseCurrency("RON");
            settings.AddNewCurrency("CHF", 1.5);
            // USD already exists, so its rate becomes 0.9 and it keeps its place ahead of CHF.
            // Removing GBP then leaves USD and CHF, and the new base RON is not among the listed
            // currencies.
            settings.AddNewCurrency("USD", 0.9);
            settings.RemoveCurrency("GBP");
            settings.SaveChanges();

            // A new Settings object reads the saved file back.
            Settings saved = new Settings();
            Assert.Equal(new[] { "Restaurant", "Snacks" }, saved.SubTypes["Meals"]);
            Assert.Equal("RON", saved.BaseCurrency.Name);
            List<string> currencies = new List<string>();
            foreach (Currency c in saved.Currencies)
                currencies.Add(c.Name + "=" + c.Rate);
            Assert.Equal(new[] { "USD=0.9", "CHF=1.5" }, currencies);
            // An empty name keeps the button's name; its enabled state is still written.
            CustomButton transport = IO.GetCustomButtons()[1];
            // Index 1 is the second button, id 2.
            Assert.Equal("Transport", transport.Name);
            Assert.False(transport.Enabled);
        }

        [Fact]
        public void Settings_RefusesTwoButtonsWithOneNameAndTakesNamesWithQuotes()
        {
            Settings settings = new Settings();
            // Two buttons with the same name throw ArgumentException, and the saved first button
            // is still named Food.
            Assert.Throws<ArgumentException>(() => settings.UpdateCustomButtonsXml("Food", true, "Food", true, "Home", true,
                "Health", true, "Clothes", true, "Fun", true, "Phone", true, "Other", true, "Income", true));
            Assert.Equal("Food", IO.GetCustomButtons()[0].Name);

            // A name holding both kinds of quote still works as a subtype key. The renamed button
            // keeps Food's Groceries and Restaurant, and Bob's added twice appears once.
            settings.UpdateCustomButtonsXml("Kid's \"toys\"", true, "Transport", true, "Home", true, "Health", true, "Clothes", true,
                "Fun", true, "Phone", true, "Other", true, "Income", true);
            settings.AddSubType("Kid's \"toys\"", "Bob's");
            settings.AddSubType("Kid's \"toys\"", "Bob's");
            Assert.Equal(new[] { "Groceries", "Restaurant", "Bob's" }, settings.SubTypes["Kid's \"toys\""]);
            settings.RemoveSubType("Kid's \"toys\"", "Bob's");
            Assert.Equal(2, settings.SubTypes["Kid's \"toys\""].Count);
        }

        [Fact]
        public void IO_WritesOneTabSeparatedLinePerEntryAndFindsEntriesByLine()
        {
            // The line break in the notes is written as a single space, so each entry stays on one
            // line.
            IO.AddNewExpenses(new List<Expense> {
                NewExpense(Today.AddDays(-10), "Food", "Groceries", 1.25, "old"),
                NewExpense(Today, "Food", "Groceries", 12.5, "two\r\nlines"),
                NewExpense(Today, "Fun", "Movies", 8, "film") });
            Assert.Equal(Today.ToString("yyyy'-'MM'-'dd") + "\tFood\tGroceries\t12.5\ttwo lines", TestFiles.ReadRepository()[1]);

            // Ids are line numbers in the whole file, the lines out of range counted too.
            List<Expense> today = IO.GetExpenses(Today, Today);
            Assert.Equal(new[] { 1, 2 }, new[] { today[0].Id, today[1].Id });

            today[1].Amount = 9;
            today[1].Notes = "cinema";
            IO.ModifyExpense(today[1]);
            IO.DeleteExpenses(new List<Expense> { today[0] });

            List<Expense> all = IO.GetExpenses(DateTime.MinValue, DateTime.MaxValue);
            Assert.Equal(2, all.Count);
            Assert.Equal("old", all[0].Notes);
            Assert.Equal(9, all[1].Amount);
            Assert.Equal("cinema", all[1].Notes);
        }

        [Fact]
        public void BackupAndRestore_BringBackSettingsAndData()
        {
            // A line of 128 characters or more takes a length of two bytes in the backup.
            string[] records = { TestFiles.Record(Today, "Food", "Groceries", "5", "kept"), TestFiles.Record(Today, "Fun", "Travel", "80", new string('n', 175)) };
            TestFiles.WriteRepository(records);
            string settings = File.ReadAllText(FileSystem.SettingsPath);
            string backup = Path.Combine(FileSystem.AppFolderPath, "backup.bin");
            // One file holds both the settings and the data file.
            IO.Backup(backup);

            // Clean deletes the data file, and reading a missing data file gives an empty list.
            IO.Clean();
            Assert.False(File.Exists(FileSystem.RepositoryPath));
            Assert.Empty(IO.GetExpenses(DateTime.MinValue, DateTime.MaxValue));
            // The settings are overwritten so that Restore has to bring them back.
            File.WriteAllText(FileSystem.SettingsPath, "<settings />");

            IO.Restore(backup);
            Assert.Equal(settings, File.ReadAllText(FileSystem.SettingsPath));
            Assert.Equal(records, TestFiles.ReadRepository());

            // A backup made after Clean holds the settings and no data.
            IO.Clean();
            // Backup works without a data file, and restoring that backup leaves an empty data
            // file.
            IO.Backup(backup);
            IO.Restore(backup);
            Assert.Equal(settings, File.ReadAllText(FileSystem.SettingsPath));
            Assert.Empty(TestFiles.ReadRepository());
        }

        [Fact]
        public void ExportExpenses_ReadsTheDataFileForCsvAndTheSummary()
        {
            // The last record is a year old and falls outside the exported range.
            TestFiles.WriteRepository(
                TestFiles.Record(Today, "Food", "Groceries", "10", "said \"hi\""),
                TestFiles.Record(Today, "Food", "Restaurant", "20", "dinner"),
                TestFiles.Record(Today, "Fun", "Movies", "5", "film"),
                TestFiles.Record(Today, "Income", "Salary", "100", "pay"),
                TestFiles.Record(Today.AddYears(-1), "Fun", "Movies", "7", "out of range"));
            string csv = Path.Combine(FileSystem.AppFolderPath, "export.csv");
            string txt = Path.Combine(FileSystem.AppFolderPath, "export.txt");

            // The file extension selects the format: .csv writes the records, .txt writes a
            // summary.
            IO.ExportExpenses(Today, Today, csv);
            IO.ExportExpenses(Today, Today, txt);

            string[] lines = File.ReadAllLines(csv);
            // One line comes before the four records in range. Every field is quoted, inner quotes
            // are doubled, and the date uses the short date format.
            Assert.Equal(5, lines.Length);
            Assert.Equal("\"" + Today.ToShortDateString() + "\",\"Food\",\"Groceries\",\"10\",\"said \"\"hi\"\"\"", lines[1]);
            string[] summary = File.ReadAllLines(txt);
            // Type totals are indented with subtypes three spaces in, and amounts are
            // right-aligned with two decimals. Food is 10 + 20 = 30, expenses are 30 + 5 = 35 with
            // Income left out, and the last line gives savings of 100 − 35 = 65.
            Assert.Equal("Currency:        EUR", summary[2]);
            Assert.Contains("Food                                30.00", summary);
            Assert.Contains("   Restaurant                       20.00", summary);
            Assert.Contains("Total Expenses                      35.00", summary);
            Assert.Contains("Income                             100.00", summary);
            Assert.Equal("Savings                             65.00", summary[summary.Length - 1]);
        }

        [Fact]
        public void Statistics_PeriodsAndAverages()
        {
            // The first day of the month before this one.
            DateTime previousMonth = new DateTime(Today.Year, Today.Month, 1).AddMonths(-1);
            TestFiles.WriteRepository(
                TestFiles.Record(previousMonth, "Home", "Rent", "310", ""),
                TestFiles.Record(previousMonth, "Income", "Salary", "1000", ""),
                TestFiles.Record(previousMonth.AddMonths(-1), "Fun", "Movies", "100", ""),
                TestFiles.Record(previousMonth.AddMonths(-2), "Fun", "Movies", "1000", ""));
            double expenses, savings, income, avgD;

            // Last month holds 310 in expenses and 1000 in income, so savings are 690. The daily
            // average divides by that month's days, for example 310 / 31 = 10.
            Statistics.LastMonth(out expenses, out savings, out income, out avgD);
            Assert.Equal(new[] { 310, 690, 1000, 310.0 / DateTime.DaysInMonth(previousMonth.Year, previousMonth.Month) },
                new[] { expenses, savings, income, avgD });

            // The last 3 months are this one and the two before it.
            Statistics.LastMonths(3, out expenses, out savings, out income, out avgD);
            // 410 is the 310 rent plus the 100 from the month before it; the 1000 three months
            // back falls outside.
            Assert.Equal(410, expenses);
            Statistics.LastMonths(2, out expenses, out savings, out income, out avgD);
            Assert.Equal(0, expenses);

            DateTime yearEnd = new DateTime(Today.Year - 1, 12, 31);
            TestFiles.WriteRepository(TestFiles.Record(yearEnd, "Fun", "Movies", "730", ""));
            Statistics.AllYear(new DateTime(yearEnd.Year, 1, 1), yearEnd, out expenses, out savings, out income, out avgD);
            // The average divides the 730 by the year's day count, for example 730 / 365 = 2.
            Assert.Equal(730.0 / yearEnd.DayOfYear, avgD);

            // A span under one day leaves the average at 0, but not the savings.
            TestFiles.WriteRepository(TestFiles.Record(Today, "Income", "Salary", "50", ""), TestFiles.Record(Today, "Fun", "Movies", "20", ""));
            DateTime from, to;
            // AllTime takes its span from the data itself. Every record is dated today, so the
            // span is under a day, while savings are still 50 − 20 = 30.
            Statistics.AllTime(out expenses, out savings, out income, out avgD, out from, out to);
            Assert.Equal(new[] { 50.0, 30, 0 }, new[] { income, savings, avgD });
        }

        [Fact]
        public void Charts_OneSlotPerMonthAndSavingsNeverBelowZero()
        {
            // The span from 15 November to 3 February covers four months, so there are four slots:
            // November, December, January and February.
            DateTime from = new DateTime(2025, 11, 15);
            DateTime to = new DateTime(2026, 2, 3);
            List<Expense> data = new List<Expense> {
                NewExpense(new DateTime(2025, 11, 20), "Income", "Salary", 1000, ""),
                NewExpense(new DateTime(2025, 11, 21), "Food", "Groceries", 1200, ""),
                NewExpense(new DateTime(2026, 1, 5), "income", "Salary", 300, ""),
                NewExpense(new DateTime(2026, 1, 6), "Food", "Groceries", 100, ""),
                NewExpense(new DateTime(2026, 2, 4), "Food", "Groceries", 50, "after to") };

            // November's savings are 1000 − 1200 = −200, which shows as 0. January's lowercase
            // "income" still counts as income, giving 300 − 100 = 200. The 4 February entry is
            // left out because it falls after to.
            Assert.Equal(new double[] { 0, 0, 200, 0 }, Charts.ChartData(Charts.ChartDataType.SavingsOnlyPositives, from, to, data));
            Assert.Equal(new double[] { 1200, 0, 100, 0 }, Charts.ChartData(Charts.ChartDataType.Expenses, from, to, data));
            Assert.Equal(new double[] { 1000, 0, 300, 0 }, Charts.ChartData(Charts.ChartDataType.Income, from, to, data));
        }

        [Fact]
        public void Logging_AppendsADatedLine()
        {
            // Writing null adds no line, so the log has two lines. Each line starts with "[" and
            // the short date, and an exception is written as its message after "] ".
            Logging.Write("first");
            Logging.Write(new InvalidOperationException("second"));
            Logging.Write((Exception)null);

            string[] lines = File.ReadAllLines(FileSystem.LogPath);
            Assert.Equal(2, lines.Length);
            Assert.Equal("[" + DateTime.Now.ToShortDateString(), lines[0].Substring(0, lines[0].IndexOf(' ')));
            Assert.EndsWith("] second", lines[1]);
        }
    }
}
