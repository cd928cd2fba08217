namespace Entities
{
	/// <summary>
	/// A type button of the main form, read from a type element of the settings file
	/// </summary>
	public class CustomButton
	{
		private int id;
		private string name;
		private bool enabled;

		public int Id {
			get {
				return id;
			}
			set {
				id = value;
			}
		}

		public string Name {
			get {
				return name;
			}
			set {
				name = value;
			}
		}

		public bool Enabled {
			get {
				return enabled;
			}
			set {
				enabled = value;
			}
		}
	}
}
