using System;

namespace Entities
{
	/// <summary>
	/// One entry of the data file
	/// </summary>
	public class Expense
	{
		private int id;
		private DateTime date;
		private string type;
		private string subType;
		private string notes;
		private double amount;

		/// <summary>
		/// Gets or sets the zero-based line index of the entry in the data file
		/// </summary>
		public int Id {
			get {
				return id;
			}
			set {
				id = value;
			}
		}

		public DateTime Date {
			get {
				return date;
			}
			set {
				date = value;
			}
		}

		public string Type {
			get {
				return type;
			}
			set {
				type = value;
			}
		}

		public string SubType {
			get {
				return subType;
			}
			set {
				subType = value;
			}
		}

		public string Notes {
			get {
				return notes;
			}
			set {
				notes = value;
			}
		}

		/// <summary>
		/// Gets or sets the amount in the base currency
		/// </summary>
		public double Amount {
			get {
				return amount;
			}
			set {
				amount = value;
			}
		}
	}
}
