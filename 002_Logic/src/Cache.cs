using System;
using System.Collections.Generic;
using Entities;

namespace Logic
{
	/// <summary>
	/// Process-wide holder for settings read from the XML file. Every field stays null until a
	/// caller assigns it.
	/// </summary>
	public class Cache
	{
		/// <summary>
		/// Created eagerly by the static initializer. The private constructor makes this the only
		/// instance.
		/// </summary>
		private static Cache instance = new Cache();

		private Dictionary<string, List<string>> subtypes;
		private CustomButton customButton1;
		private CustomButton customButton2;
		private CustomButton customButton3;
		private CustomButton customButton4;
		private CustomButton customButton5;
		private CustomButton customButton6;
		private CustomButton customButton7;
		private CustomButton customButton8;
		private CustomButton customButton9;
		private List<Currency> currencies;
		private Currency baseCurrency;

		private Cache() { }

		/// <summary>
		/// Gets the singleton instance
		/// </summary>
		public static Cache Instance {
			get {
				return instance;
			}
		}

		/// <summary>
		/// Gets or sets the dictionary of types and their subtypes
		/// </summary>
		public Dictionary<string, List<string>> SubTypes {
			get {
				return subtypes;
			}
			set {
				subtypes = value;
			}
		}

		/// <summary>
		/// Gets a list of types
		/// </summary>
		public List<string> Types {
			// Returns a new sorted list on each call, so changing it does not touch SubTypes.
			get {
				var lstTypes = new List<string>();

				// If SubTypes was never set, enumerating its keys fails. That failure is rethrown
				// as PpcExpenseException with the original as the inner exception.
				try
				{
					foreach (var type in subtypes.Keys)
					{
						lstTypes.Add(type);
					}

					lstTypes.Sort();
				}
				catch (Exception ex)
				{
					throw new PpcExpenseException("SubTypes is not initialized", ex);
				}

				return lstTypes;
			}
		}

		/// <summary>
		/// Gets or sets the first custom button
		/// </summary>
		public CustomButton CustomButton1 {
			get {
				return customButton1;
			}
			set {
				customButton1 = value;
			}
		}

		/// <summary>
		/// Gets or sets the second custom button
		/// </summary>
		public CustomButton CustomButton2 {
			get {
				return customButton2;
			}
			set {
				customButton2 = value;
			}
		}

		/// <summary>
		/// Gets or sets the third custom button
		/// </summary>
		public CustomButton CustomButton3 {
			get {
				return customButton3;
			}
			set {
				customButton3 = value;
			}
		}

		/// <summary>
		/// Gets or sets the fourth custom button
		/// </summary>
		public CustomButton CustomButton4 {
			get {
				return customButton4;
			}
			set {
				customButton4 = value;
			}
		}

		/// <summary>
		/// Gets or sets the fifth custom button
		/// </summary>
		public CustomButton CustomButton5 {
			get {
				return customButton5;
			}
			set {
				customButton5 = value;
			}
		}

		/// <summary>
		/// Gets or sets the sixth custom button
		/// </summary>
		public CustomButton CustomButton6 {
			get {
				return customButton6;
			}
			set {
				customButton6 = value;
			}
		}

		/// <summary>
		/// Gets or sets the seventh custom button
		/// </summary>
		public CustomButton CustomButton7 {
			get {
				return customButton7;
			}
			set {
				customButton7 = value;
			}
		}

		/// <summary>
		/// Gets or sets the eighth custom button
		/// </summary>
		public CustomButton CustomButton8 {
			get {
				return customButton8;
			}
			set {
				customButton8 = value;
			}
		}

		/// <summary>
		/// Gets or sets the ninth custom button
		/// </summary>
		public CustomButton CustomButton9 {
			get {
				return customButton9;
			}
			set {
				customButton9 = value;
			}
		}

		/// <summary>
		/// Gets or sets the list of currencies
		/// </summary>
		public List<Currency> Currencies
		{
			get { return currencies; }
			set { currencies = value; }
		}

		/// <summary>
		/// Gets or sets the base currency
		/// </summary>
		public Currency BaseCurrency
		{
			// ExportTxt reads Name from this value, so it must be assigned before a text export.
			get { return baseCurrency; }
			set { baseCurrency = value; }
		}
	}
}
