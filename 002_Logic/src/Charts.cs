using System;
using System.Collections.Generic;
using Entities;

namespace Logic
{
	public static class Charts
	{
		/// <summary>
		/// Depending on the value of the chart data parameter it will
		/// return monthly expenses, monthly income or monthly savings
		/// between the dates received.
		/// </summary>
		/// <param name="dataType">Type of data (expenses, income or savings)</param>
		/// <param name="from">From date</param>
		/// <param name="to">To date</param>
		/// <param name="expenses">List of expenses</param>
		/// <returns></returns>
		public static double[] ChartData(ChartDataType dataType, DateTime from, DateTime to, List<Expense> expenses)
		{
			// Keys are yyyyMM strings, one per calendar month from the month of from through the
			// month of to, each seeded with 0. A range from mid-November to early February gives
			// four keys, November through February. Every entry dated inside [from, to] falls in
			// one of these months, so the += and -= in the helpers always find their key.
			var monthlyData = new Dictionary<string, double>();

			// Starting on the 1st of from's month makes a partial first month still get a slot.
			// The to month is included because its 1st is never after to.
			for (var date = new DateTime(from.Year, from.Month, 1, 0, 0, 0); date.CompareTo(to) <= 0; date = date.AddMonths(1))
			{
				monthlyData.Add(date.ToString("yyyyMM"), 0);
			}

			switch (dataType)
			{
				case ChartDataType.Expenses:
					GetMonthlyExpenses(monthlyData, from, to, expenses);
					break;
				case ChartDataType.Income:
					GetMonthlyIncomes(monthlyData, from, to, expenses);
					break;
				case ChartDataType.Savings:
					GetMonthlySavings(monthlyData, from, to, expenses);
					break;
			}

			// The result has one value per seeded month, in the order the dictionary yields its
			// values.
			var chartData = new double[monthlyData.Values.Count];
			monthlyData.Values.CopyTo(chartData, 0);

			return chartData;
		}

		/// <summary>
		/// Gets monthly savings. Savings occurr when income is greater than expenses.
		/// If there are no savings the value is 0.
		/// </summary>
		/// <param name="outChartData">Chart data will be stored here</param>
		/// <param name="from">From date</param>
		/// <param name="to">To date</param>
		/// <param name="data">Data to analyze</param>
		private static void GetMonthlySavings(Dictionary<string, double> outChartData, DateTime from, DateTime to, List<Expense> data)
		{
			// Income adds and every other type subtracts, giving the net for each month.
			foreach (var e in data)
			{
				if (from.CompareTo(e.Date) <= 0 && e.Date.CompareTo(to) <= 0)
				{
					var key = e.Date.ToString("yyyyMM");

					// The income type is matched case-insensitively here, so "income" and "Income"
					// both count.
					if (e.Type.Equals("income", StringComparison.InvariantCultureIgnoreCase))
					{
						outChartData[key] += e.Amount;
					}
					else
					{
						outChartData[key] -= e.Amount;
					}
				}
			}

			// Keys are copied out first because changing a value while enumerating the
			// dictionary's own key collection would throw.
			var keys = new string[outChartData.Keys.Count];
			outChartData.Keys.CopyTo(keys, 0);

			// Clamping happens only after every entry is summed, so the order of entries does not
			// matter. A month with income 1000 and expenses 1200 shows 0, not -200.
			foreach (var key in keys)
			{
				if (outChartData[key] < 0) outChartData[key] = 0;
			}
		}

		/// <summary>
		/// Gets monthly expenses. Income is not taken into account.
		/// </summary>
		/// <param name="outChartData">Chart data will be stored here</param>
		/// <param name="from">From date</param>
		/// <param name="to">To date</param>
		/// <param name="data">Data to analyze</param>
		private static void GetMonthlyExpenses(Dictionary<string, double> outChartData, DateTime from, DateTime to, List<Expense> data)
		{
			foreach (var e in data)
			{
				if (!e.Type.Equals("income", StringComparison.InvariantCultureIgnoreCase) &&
					 from.CompareTo(e.Date) <= 0 &&
					 e.Date.CompareTo(to) <= 0)
				{
					var key = e.Date.ToString("yyyyMM");

					outChartData[key] += e.Amount;
				}
			}
		}

		/// <summary>
		/// Gets monthly incomes. Expenses are not taken into account.
		/// </summary>
		/// <param name="outChartData">Chart data will be stored here</param>
		/// <param name="from">From date</param>
		/// <param name="to">To date</param>
		/// <param name="data">Data to analyze</param>
		private static void GetMonthlyIncomes(Dictionary<string, double> outChartData, DateTime from, DateTime to, List<Expense> data)
		{
			foreach (var e in data)
			{
				if (e.Type.Equals("income", StringComparison.InvariantCultureIgnoreCase) &&
					 from.CompareTo(e.Date) <= 0 &&
					 e.Date.CompareTo(to) <= 0)
				{
					var key = e.Date.ToString("yyyyMM");

					outChartData[key] += e.Amount;
				}
			}
		}

		public enum ChartDataType {
			Expenses,
			Income,
			Savings,
			SavingsOnlyPositives = Savings
		}
	}
}
