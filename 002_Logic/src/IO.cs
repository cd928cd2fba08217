/*
 * Reads and writes two stores: an XML settings file holding types with their subtypes, custom
 * buttons and currencies, and a tab-separated expense data file with one record per line. An
 * expense's Id is its zero-based line position in the data file as read by GetExpenses, and
 * DeleteExpenses and ModifyExpense find records by that same position. Both of them rewrite the
 * data file through a temporary file that then replaces it. Backup and Restore pack the settings
 * text and the data lines into one binary file, and exports write either CSV or a text summary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using Entities;
using Utils;

namespace Logic
{
	/// <summary>
	/// Each data line holds the date as yyyy-MM-dd, then type, subtype, amount in invariant culture
	/// and notes, separated by tabs; AddNewExpenses and ModifyExpense write this layout and
	/// GetExpenses reads fields 0 to 4 back in the same order.
	/// </summary>
	public static class IO
	{
		/// <summary>
		/// Gets a list of expense subtypes
		/// </summary>
		/// <returns>List of expense subtypes</returns>
		/// <exception cref="PpcExpenseException">Any error occurred reading the subtypes</exception>
		public static Dictionary<string, List<string>> GetSubTypes()
		{
			// Loads the settings file from FileSystem.SettingsPath and hands the parsed document
			// to the overload below, which does the parsing.
			var settingsXml = new XmlDocument();
			var settingsPath = FileSystem.SettingsPath;
			settingsXml.Load(settingsPath);

			return GetSubTypes(settingsXml);
		}

		internal static Dictionary<string, List<string>> GetSubTypes(XmlDocument settingsXml)
		{
			var subTypes = new Dictionary<string, List<string>>();
			// GetElementsByTagName matches type elements at any depth; each one becomes a key, and
			// the name attributes of its child nodes, in document order, become its subtypes.
			var typeNodes = settingsXml.GetElementsByTagName("type");

			foreach (XmlNode type in typeNodes)
			{
				var typeName = type.Attributes["name"].Value;
				var lstSubTypes = new List<string>();

				foreach (XmlNode subType in type.ChildNodes)
				{
					lstSubTypes.Add(subType.Attributes["name"].Value);
				}

				// Dictionary.Add throws ArgumentException if two type elements share a name.
				subTypes.Add(typeName, lstSubTypes);
			}

			return subTypes;
		}

		/// <summary>
		/// Appends new expenses to the data file
		/// </summary>
		/// <param name="newExpenses"></param>
		public static void AddNewExpenses(List<Expense> newExpenses)
		{
			// Null or empty input returns before the file is opened.
			if (newExpenses == null || newExpenses.Count == 0) return;

			// AppendText creates the data file if it is missing; new lines land after existing
			// ones, so they take the next line positions as ids and earlier ids stay put.
			using (var sw = File.AppendText(FileSystem.RepositoryPath))
			{
				foreach (var e in newExpenses)
				{
					// Line breaks in notes become spaces so a record stays on one line; the amount
					// uses invariant culture so GetExpenses parses it back the same way on any
					// locale.
					var record = String.Format("{0}\t{1}\t{2}\t{3}\t{4}", e.Date.ToString("yyyy'-'MM'-'dd"), e.Type, e.SubType, e.Amount.ToString(CultureInfo.InvariantCulture), e.Notes.Replace("\r\n", " "));
					sw.WriteLine(record);
				}
			}
		}

		/// <summary>
		/// Gets expenses from the data file between from and to
		/// </summary>
		/// <param name="from">From date</param>
		/// <param name="to">To date</param>
		/// <returns>List of expenses</returns>
		public static List<Expense> GetExpenses(DateTime from, DateTime to)
		{
			var minDate = DateTime.Now.Date;
			var maxDate = DateTime.Now.Date;

			var list = new List<Expense>();
			if (File.Exists(FileSystem.RepositoryPath))
			{
				using (var sr = new StreamReader(File.OpenRead(FileSystem.RepositoryPath)))
				{
					// i counts every line, kept or not, so Id is the record's position in the
					// whole file, not in the returned list.
					int i = 0;
					while (!sr.EndOfStream)
					{
						var line = sr.ReadLine();
						var fields = line.Split('\t');
						// The date field is parsed with the current culture's DateTime.Parse.
						var date = DateTime.Parse(fields[0]);

						if (minDate.Date.CompareTo(date) >= 0)
						{
							minDate = date;
						}

						if (maxDate.Date.CompareTo(date) <= 0)
						{
							maxDate = date;
						}

						// Both bounds are inclusive and compared by day: from and to are cut to
						// midnight, and stored dates carry no time, so a record dated on the to
						// day is kept.
						if (from.Date.CompareTo(date) <= 0 &&
							date.CompareTo(to.Date) <= 0)
						{
							var item = new Expense
							{
								Id = i,
								Date = date,
								Type = fields[1],
								SubType = fields[2],
								Notes = fields[4],
								Amount = Double.Parse(fields[3], CultureInfo.InvariantCulture)
							};

							list.Add(item);
						}
						i += 1;                    
					}
				}
			}

			return list;
		}

		/// <summary>
		/// Deletes a list of expenses from the data file
		/// </summary>
		/// <param name="list">List of expenses</param>
		public static void DeleteExpenses(List<Expense> list)
		{
			if (list == null || list.Count == 0) return;

			if (File.Exists(FileSystem.RepositoryPath))
			{
				using (var sr = new StreamReader(File.OpenRead(FileSystem.RepositoryPath)))
				{
					// Kept lines go to a temporary file, which replaces the data file once both
					// streams are closed.
					using (var sw = new StreamWriter(File.Create(FileSystem.TempFilePath)))
					{
						int i = 0;
						while (!sr.EndOfStream)
						{
							var line = sr.ReadLine();
							var exp = GetExpenseFromList(list, i);

							if (exp == null) sw.WriteLine(line);

							i += 1;
						}
					}
				}

				// The delete and move come after both using blocks, when neither file is still
				// held open by a stream.
				File.Delete(FileSystem.RepositoryPath);
				File.Move(FileSystem.TempFilePath, FileSystem.RepositoryPath);
			}
		}

		/// <summary>
		/// Modifies an expense in the data file
		/// </summary>
		/// <param name="e">Modified version of the expense</param>
		public static void ModifyExpense(Expense e)
		{
			if (e == null) return;

			if (File.Exists(FileSystem.RepositoryPath))
			{
				using (var sr = new StreamReader(File.OpenRead(FileSystem.RepositoryPath)))
				{
					using (var sw = new StreamWriter(File.Create(FileSystem.TempFilePath)))
					{
						int i = 0;
						while (!sr.EndOfStream)
						{
							var line = sr.ReadLine();

							// Only the line at position e.Id is rebuilt, in the same layout as
							// AddNewExpenses; if no position matches, the file is rewritten
							// unchanged.
							if (e.Id == i)
							{
								line = String.Format("{0}\t{1}\t{2}\t{3}\t{4}", e.Date.ToString("yyyy'-'MM'-'dd"), e.Type, e.SubType, e.Amount.ToString(CultureInfo.InvariantCulture), e.Notes.Replace("\r\n", " "));
							}
							sw.WriteLine(line);
							i += 1;
						}
					}
				}

				File.Delete(FileSystem.RepositoryPath);
				File.Move(FileSystem.TempFilePath, FileSystem.RepositoryPath);
			}
		}

		/// <summary>
		/// Gets an expense by id from a List of expenses
		/// </summary>
		/// <param name="list">List of expenses</param>
		/// <param name="id">Id of the expense to look for</param>
		/// <returns>Expense with the specified id or null</returns>
		private static Expense GetExpenseFromList(List<Expense> list, int id)
		{
			if (list == null) return null;

			foreach (var exp in list)
			{
				if (exp.Id == id) return exp;
			}

			return null;
		}

		/// <summary>
		/// Gets custom buttons from the settings file
		/// </summary>
		/// <returns>List of custom buttons</returns>
		public static List<CustomButton> GetCustomButtons() {
			var xmlDoc = new XmlDocument();
			xmlDoc.Load(FileSystem.SettingsPath);
   
			var customButtons = new List<CustomButton>();
  
			// Obtener la lista de tipos del XML
			var nodes = xmlDoc.GetElementsByTagName("type");

			// Reads the same type elements as GetSubTypes, taking their id, name and enabled
			// attributes; int.Parse and bool.Parse throw on malformed values.
			foreach (XmlNode node in nodes)
			{
				var b = new CustomButton();
				b.Id = int.Parse(node.Attributes["id"].Value);
				b.Name = node.Attributes["name"].Value;
				b.Enabled = bool.Parse(node.Attributes["enabled"].Value);
				customButtons.Add(b);
			}

			return customButtons;
			
		}

		/// <summary>
		/// Makes a backup of settings and data
		/// </summary>
		/// <param name="filePath">Path in which backup will be saved</param>
		public static void Backup(string filePath)
		{
			string line = null;

			// Layout: the whole settings text as one length-prefixed string written by
			// BinaryWriter.Write, then each data line as its own length-prefixed string without
			// its line terminator; Restore reads them back in this order.
			using (var fs = File.Create(filePath))
			{
				using (var bw = new BinaryWriter(fs))
				{
					using (var streamReader = File.OpenText(FileSystem.SettingsPath))
					{
						line = streamReader.ReadToEnd();
						bw.Write(line);
					}

					// A missing data file, as Clean leaves it, adds no data lines.
					if (File.Exists(FileSystem.RepositoryPath))
					{
						using (var streamReader = File.OpenText(FileSystem.RepositoryPath))
						{
							while ((line = streamReader.ReadLine()) != null)
							{
								bw.Write(line);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Restores settings and data from the backup file
		/// </summary>
		/// <param name="filePath">Full path of the backup file</param>
		public static void Restore(string filePath)
		{
			using (var fs = File.OpenRead(filePath))
			{
				using (var binaryReader = new BinaryReader(fs))
				{
					// The first string is taken as the settings text; the data file is recreated
					// even when no line strings follow, leaving it empty.
					var settings = binaryReader.ReadString();

					using (var writer = new StreamWriter(File.Create(FileSystem.SettingsPath)))
					{
						writer.Write(settings);
					}

					using (var writer = new StreamWriter(File.Create(FileSystem.RepositoryPath)))
					{
						string line = null;
						// Reads strings until the stream is exhausted; WriteLine puts back the
						// line terminators that Backup dropped.
						while (fs.Position < fs.Length)
						{
							line = binaryReader.ReadString();
							writer.WriteLine(line);
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads the range from the data file before exporting it; the other overload exports a
		/// list the caller already holds.
		/// </summary>
		public static void ExportExpenses(DateTime from, DateTime to, string filePath)
		{
			var expenses = GetExpenses(from, to);
			Export(from, to, expenses, filePath);
		}

		public static void ExportExpenses(DateTime from, DateTime to, List<Expense> expenses, string filePath)
		{
			Export(from, to, expenses, filePath);
		}

		private static void Export(DateTime from, DateTime to, List<Expense> expenses, string filePath)
		{
			// A path ending in .txt gets the summary report; any other path, whatever its
			// extension, gets CSV.
			if (filePath.EndsWith(".txt"))
			{
				ExportTxt(filePath, from, to, expenses);
			}
			else
			{
				ExportCsv(filePath, expenses);
			}
		}

		private static void ExportCsv(string filePath, List<Expense> expenses)
		{
			// Use the default current culture list separator.
			using (var writer = File.CreateText(filePath))
			{
				// The separator follows the current culture, for example a comma or a semicolon,
				// and the header uses it too.
				var listSeparator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
				writer.WriteLine("Date{0}Category{0}Subcategory{0}Amount{0}Notes", listSeparator);

				foreach (var expense in expenses)
				{
					// Each field is quoted and embedded quotes are doubled, so 5"x" becomes
					// "5""x"""; date and amount use the current culture, unlike the data file.
					var line = string.Format("\"{1}\"{0}\"{2}\"{0}\"{3}\"{0}\"{4}\"{0}\"{5}\"", listSeparator, expense.Date.ToShortDateString(), expense.Type.Replace("\"", "\"\""), expense.SubType.Replace("\"", "\"\""), expense.Amount.ToString().Replace("\"", "\"\""), expense.Notes.Replace("\"", "\"\"").Replace("\r\n", " "));
					writer.WriteLine(line);
				}
			}
		}

		private static void ExportTxt(string filePath, DateTime startDate, DateTime endDate, List<Expense> expenses)
		{
			using (var writer = File.CreateText(filePath))
			{
				writer.WriteLine("PPC Expense Summary Report");
				writer.WriteLine();
				// Cache.Instance.BaseCurrency must be set beforehand, since its Name is read here;
				// MinValue and MaxValue bounds print as a blank start and today's date.
				writer.WriteLine("{0,-17}{1}", "Currency:", Cache.Instance.BaseCurrency.Name);
				writer.WriteLine("{0,-17}{1}", "Start Date:", startDate == DateTime.MinValue ? string.Empty : startDate.ToShortDateString());
				writer.WriteLine("{0,-17}{1}", "End Date:", endDate == DateTime.MaxValue ? DateTime.Now.ToShortDateString() : endDate.ToShortDateString());
				writer.WriteLine();

				var totalExpenses = 0.0;
				var subTotals = ComputeSubTotals(expenses);
				SortedList<string, double> subSubTotals = null;

				foreach (var typeSum in subTotals)
				{
					// Only the exact, case-sensitive type Income stays out of total expenses;
					// every other type prints its total and then its subtypes, in sorted order,
					// with label and amount columns totalling 41 characters.
					if (typeSum.Key != "Income")
					{
						totalExpenses += typeSum.Value;
						writer.WriteLine("_________________________________________");
						writer.WriteLine("{0,-25}{1,16:N}", typeSum.Key, typeSum.Value);
						subSubTotals = ComputeSubTotals(expenses, typeSum.Key);
						foreach (var subTypeSum in subSubTotals)
						{
							writer.WriteLine("   {0,-22}{1,16:N}", subTypeSum.Key, subTypeSum.Value);
						}
					}
				}

				writer.WriteLine("_________________________________________");
				writer.WriteLine("{0,-25}{1,16:N}", "Total Expenses", totalExpenses);

				if (subTotals.ContainsKey("Income"))
				{
					var income = subTotals["Income"];
					writer.WriteLine("_________________________________________");
					writer.WriteLine("{0,-25}{1,16:N}", "Income", income);
					subSubTotals = ComputeSubTotals(expenses, "Income");
					foreach (var subTypeSum in subSubTotals)
					{
						writer.WriteLine("   {0,-22}{1,16:N}", subTypeSum.Key, subTypeSum.Value);
					}
					// Savings can be negative: income 1000 and expenses 1200 print -200 in the N
					// format.
					var savings = income - totalExpenses;
					writer.WriteLine("_________________________________________");
					writer.WriteLine("{0,-25}{1,16:N}", "Savings", savings);
				}
			}
		}

		/// <summary>
		/// Totals per type, keyed and ordered by type name; the first amount seen starts a key and
		/// later ones add to it.
		/// </summary>
		private static SortedList<string, double> ComputeSubTotals(List<Expense> expenses)
		{
			var subTotals = new SortedList<string, double>();
			
			foreach (var exp in expenses)
			{
				if (subTotals.ContainsKey(exp.Type))
				{
					subTotals[exp.Type] = subTotals[exp.Type] + exp.Amount;
				}
				else
				{
					subTotals[exp.Type] = exp.Amount;
				}
			}

			return subTotals;
		}

		/// <summary>
		/// Totals per subtype within one type; e.g. Food records A 10, A 5 and B 3 give A 15 and B
		/// 3, while a null type sums across all types and merges equal subtype names.
		/// </summary>
		private static SortedList<string, double> ComputeSubTotals(List<Expense> expenses, string type) {
			var subTotals = new SortedList<string, double>();

			foreach (var exp in expenses)
			{
				if (type == null || (exp.Type == type))
				{
					if (subTotals.ContainsKey(exp.SubType))
					{
						subTotals[exp.SubType] = subTotals[exp.SubType] + exp.Amount;
					}
					else
					{
						subTotals[exp.SubType] = exp.Amount;
					}
				}
			}

			return subTotals;
		}

		/// <summary>
		/// Cleans the data file
		/// </summary>
		public static void Clean()
		{
			// Removes the whole data file; GetExpenses then returns an empty list and the next
			// AddNewExpenses starts a new file.
			File.Delete(FileSystem.RepositoryPath);
		}

		/// <summary>
		/// Gets a list of currencies
		/// </summary>
		/// <returns>List of currencies</returns>
		public static List<Currency> GetCurrencies()
		{
			var settingsXml = new XmlDocument();
			var settingsPath = FileSystem.SettingsPath;
			settingsXml.Load(settingsPath);

			return GetCurrencies(settingsXml);
		}

		internal static List<Currency> GetCurrencies(XmlDocument settingsXml)
		{
			var currencies = new List<Currency>();
			// Each currency element anywhere in the document becomes one entry, with its rate
			// parsed in the current culture.
			var currencyNodes = settingsXml.GetElementsByTagName("currency");

			foreach (XmlNode currencyNode in currencyNodes)
			{
				var cur = new Currency();
				cur.Name = currencyNode.Attributes["name"].Value;
				cur.Rate = double.Parse(currencyNode.Attributes["rate"].Value);
				currencies.Add(cur);
			}

			return currencies;
		}

		/// <summary>
		/// Gets the base currency
		/// </summary>
		/// <returns>Base currency</returns>
		public static Currency GetBaseCurrency()
		{
			var settingsXml = new XmlDocument();
			var settingsPath = FileSystem.SettingsPath;
			settingsXml.Load(settingsPath);

			return GetBaseCurrency(settingsXml);
		}

		internal static Currency GetBaseCurrency(XmlDocument settingsXml)
		{
			// Rate is fixed at 1, and the name starts as the current region's ISO currency symbol.
			var cur = new Currency();
			cur.Rate = 1;

			// When no base currency is selected; always use the system's iso currency symbol (usually USD, EUR, etc)
			cur.Name = System.Globalization.RegionInfo.CurrentRegion.ISOCurrencySymbol;

			// A non-empty default attribute on /settings/currencies overrides that name; a missing
			// currencies node or an empty attribute keeps the region symbol.
			var currenciesNode = settingsXml.SelectSingleNode("/settings/currencies");
			if (currenciesNode != null)
			{
				var baseCurrency = currenciesNode.Attributes["default"].Value;
				if (baseCurrency != string.Empty)
				{
					cur.Name = baseCurrency;
				}
			}

			return cur;
		}

	}
}
