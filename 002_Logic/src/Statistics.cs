using System;
using System.Collections.Generic;
using Entities;

namespace Logic
{
	public static class Statistics
	{
		/// <summary>
		/// Gets statistics for current month
		/// </summary>
		/// <param name="totalExpenses">Total expenses</param>
		/// <param name="savings">Savings (income - expenses)</param>
		/// <param name="income">Income</param>
		/// <param name="avgD">Average daily expenses</param>
		public static void ThisMonth(out double totalExpenses, out double savings, out double income, out double avgD)
		{
			totalExpenses = 0;
			savings = 0;
			income = 0;
			avgD = 0;

			var today = DateTime.Now;
			var startDate = new DateTime(today.Year, today.Month, 1);
			var endDate = today;

			GetExpensesAndIncome(ref totalExpenses, ref income, startDate, endDate);
			savings = income - totalExpenses;
			// Divides by the days elapsed so far. 300 spent by the 10th gives 30.
			avgD = totalExpenses / today.Day;
		}

		/// <summary>
		/// Gets statistics for last month
		/// </summary>
		/// <param name="totalExpenses">Total expenses</param>
		/// <param name="savings">Savings (income - expenses)</param>
		/// <param name="income">Income</param>
		/// <param name="avgD">Average daily expenses</param>
		public static void LastMonth(out double totalExpenses, out double savings, out double income, out double avgD)
		{
			totalExpenses = 0;
			savings = 0;
			income = 0;
			avgD = 0;

			var lastMonth = DateTime.Now.AddMonths(-1);
			var startDate = new DateTime(lastMonth.Year, lastMonth.Month, 1);
			// AddMonths handles the year boundary, so in January this covers December of the
			// previous year.
			var endDate = startDate.AddMonths(1).AddDays(-1);

			GetExpensesAndIncome(ref totalExpenses, ref income, startDate, endDate);
			savings = income - totalExpenses;
			// Divides by the full length of last month, for example 28 for a 28-day February.
			avgD = totalExpenses / DateTime.DaysInMonth(startDate.Year, startDate.Month);
		}

		/// <summary>
		/// Gets statistics for last X months
		/// </summary>
		/// <param name="months">Last X months</param>
		/// <param name="totalExpenses">Total expenses</param>
		/// <param name="savings">Savings (income - expenses)</param>
		/// <param name="income">Income</param>
		/// <param name="avgD">Average daily expenses</param>
		public static void LastMonths(int months, out double totalExpenses, out double savings, out double income, out double avgD)
		{
			totalExpenses = 0;
			savings = 0;
			income = 0;
			avgD = 0;

			// For fewer than 3 months, all outputs stay 0.
			if (months >= 3)
			{
				var endDate = DateTime.Now;
				// The current month counts as one of the months. With 3, the range covers this
				// month and the two before it.
				var pastMonths = DateTime.Now.AddMonths(-months+1);
				var startDate = new DateTime(pastMonths.Year, pastMonths.Month, 1);

				GetExpensesAndIncome(ref totalExpenses, ref income, startDate, endDate);
				var diff = endDate - startDate;
				savings = income - totalExpenses;
				// diff.Days counts whole days, so from the 1st to noon on the 15th gives 14. With
				// at least 3 months, this is never 0.
				avgD = totalExpenses / diff.Days;
			}
		}

		/// <summary>
		/// Gets statistics for the month in the current year in which the biggest expenses were incurred
		/// </summary>
		/// <param name="month">The month in which the biggest costs were incurred</param>
		/// <param name="totalExpenses">Total expenses</param>
		/// <param name="savings">Savings (income - expenses)</param>
		/// <param name="income">Income</param>
		/// <param name="avgD">Average daily expenses</param>
		public static void MostExpensiveMonthThisYear(out DateTime month, out double totalExpenses, out double savings, out double income, out double avgD)
		{
			month = DateTime.Now;
			totalExpenses = 0;
			savings = 0;
			income = 0;
			avgD = 0;

			var expensesPerMonth = new Dictionary<string, double>();
			var incomePerMonth = new Dictionary<string, double>();
			GetThisYearExpensesAndIncomePerMonth(expensesPerMonth, incomePerMonth);

			if (expensesPerMonth.Count > 0)
			{
				double highest = 0;
				string key = String.Empty;

				foreach (var expenses in expensesPerMonth)
				{
					// With >=, a tie goes to the month enumerated later.
					if (expenses.Value >= highest)
					{
						highest = expenses.Value;
						key = expenses.Key;
					}
				}

				var year = int.Parse(key.Substring(0, 4));
				var intMonth = int.Parse(key.Substring(4, 2));
				month = new DateTime(year, intMonth, 1);
				totalExpenses = highest;

				if (incomePerMonth.ContainsKey(key))
				{
					income = incomePerMonth[key];
				}

				savings = income - totalExpenses;
				var refTime = DateTime.Now;
				// Only this year's months are candidates, so comparing month numbers alone
				// identifies the current month. For it, only elapsed days count.
				avgD = totalExpenses / (intMonth == refTime.Month ? refTime.Day : DateTime.DaysInMonth(year, intMonth));
			}
		}

		/// <summary>
		/// Gets statistics for the month in the current year in which the least expenses were incurred
		/// </summary>
		/// <param name="month">The month in which the least costs were incurred</param>
		/// <param name="totalExpenses">Total expenses</param>
		/// <param name="savings">Savings (income - expenses)</param>
		/// <param name="income">Income</param>
		/// <param name="avgD">Average daily expenses</param>
		public static void LeastExpensiveMonthThisYear(out DateTime month, out double totalExpenses, out double savings, out double income, out double avgD)
		{
			month = DateTime.Now;
			totalExpenses = 0;
			savings = 0;
			income = 0;
			avgD = 0;

			var expensesPerMonth = new Dictionary<string, double>();
			var incomePerMonth = new Dictionary<string, double>();
			GetThisYearExpensesAndIncomePerMonth(expensesPerMonth, incomePerMonth);

			// Only months with at least one expense entry are candidates, so a month with no
			// spending is never chosen.
			if (expensesPerMonth.Count > 0)
			{
				// -1 marks that nothing has been picked yet.
				double lowest = -1;
				string key = String.Empty;

				foreach (var expenses in expensesPerMonth)
				{
					if (lowest == -1 || expenses.Value <= lowest)
					{
						lowest = expenses.Value;
						key = expenses.Key;
					}
				}

				var year = int.Parse(key.Substring(0, 4));
				var intMonth = int.Parse(key.Substring(4, 2));
				month = new DateTime(year, intMonth, 1);
				totalExpenses = lowest;

				if (incomePerMonth.ContainsKey(key))
				{
					income = incomePerMonth[key];
				}

				savings = income - totalExpenses;
				var refTime = DateTime.Now;
				avgD = totalExpenses / (intMonth == refTime.Month ? refTime.Day : DateTime.DaysInMonth(year, intMonth));
			}
		}

		/// <summary>
		/// Gets statistics for the whole year
		/// </summary>
		/// <param name="totalExpenses">Total expenses</param>
		/// <param name="savings">Savings (income - expenses)</param>
		/// <param name="income">Income</param>
		/// <param name="avgD">Average daily expenses</param>
		/// <param name="startDate">Start date</param>
		/// <param name="endDate">End date</param>
		public static void AllYear(DateTime startDate, DateTime endDate, out double totalExpenses, out double savings, out double income, out double avgD)
		{
			totalExpenses = 0;
			savings = 0;
			income = 0;
			avgD = 0;

			GetExpensesAndIncome(ref totalExpenses, ref income, startDate, endDate);
			savings = income - totalExpenses;
			// The divisor is the day of the year of endDate, whatever startDate is. An end on day
			// 100 divides the total by 100.
			avgD = totalExpenses / endDate.DayOfYear;
		}

		/// <summary>
		/// Gets statistics for all the periods available
		/// </summary>
		/// <param name="totalExpenses">Total expenses</param>
		/// <param name="savings">Savings (income - expenses)</param>
		/// <param name="income">Income</param>
		/// <param name="avgD">Average daily expenses</param>
		/// <param name="startDate">Start date</param>
		/// <param name="endDate">End date</param>
		public static void AllTime(out double totalExpenses, out double savings, out double income, out double avgD, out DateTime startDate, out DateTime endDate)
		{
			totalExpenses = 0;
			savings = 0;
			income = 0;
			avgD = 0;
			// Both bounds start at now, so the span always reaches today.
			startDate = DateTime.Now;
			endDate = DateTime.Now;

			var list = IO.GetExpenses(DateTime.MinValue, DateTime.MaxValue);
			foreach (var e in list)
			{
				if (e.Type == "Income")
				{
					income = income + e.Amount;
				}
				else
				{
					totalExpenses = totalExpenses + e.Amount;
				}
				if (e.Date.CompareTo(startDate) < 0) startDate = e.Date;
				if (e.Date.CompareTo(endDate) > 0) endDate = e.Date;
			}
			var diff = endDate - startDate;
			savings = income - totalExpenses;

			// When the span is under one whole day, avgD stays 0.
			if (diff.Days > 0)
			{
				avgD = totalExpenses / diff.Days;
			}
		}

		/// <summary>
		/// Adds to the values passed in, so callers must zero them first. Only the exact type
		/// "Income" counts as income.
		/// </summary>
		private static void GetExpensesAndIncome(ref double totalExpenses, ref double income, DateTime startDate, DateTime endDate)
		{
			var list = IO.GetExpenses(startDate, endDate);
			foreach (var e in list)
			{
				if (e.Type == "Income")
				{
					income = income + e.Amount;
				}
				else
				{
					totalExpenses = totalExpenses + e.Amount;
				}
			}
		}

		/// <summary>
		/// Fills the caller's dictionaries with yyyyMM keys for January 1st through today. A month
		/// appears only if it has at least one entry of that kind.
		/// </summary>
		private static void GetThisYearExpensesAndIncomePerMonth(Dictionary<string, double> expensesPerMonth, Dictionary<string, double> incomePerMonth)
		{
			var today = DateTime.Now;
			var startDate = new DateTime(today.Year, 1, 1);
			var endDate = today;
			var list = IO.GetExpenses(startDate, endDate);

			foreach (var e in list)
			{
				var key = e.Date.ToString("yyyyMM");

				if (e.Type == "Income")
				{
					if (incomePerMonth.ContainsKey(key))
					{
						incomePerMonth[key] += e.Amount;
					}
					else
					{
						incomePerMonth[key] = e.Amount;
					}
				}
				else
				{
					if (expensesPerMonth.ContainsKey(key))
					{
						expensesPerMonth[key] += e.Amount;
					}
					else
					{
						expensesPerMonth[key] = e.Amount;
					}
				}
			}
		}
	}
}
