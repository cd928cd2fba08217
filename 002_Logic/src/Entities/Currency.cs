namespace Entities
{
	public class Currency
	{
		private string name;
		private double rate;

		public string Name {
			get {
				return name;
			}
			set {
				name = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of one unit in the base currency
		/// </summary>
		public double Rate {
			get {
				return rate;
			}
			set {
				rate = value;
			}
		}
	}
}
