/*
 * A mutable pair of a name and a decimal value. The parameterless constructor leaves Name empty
 * and Value zero.
 */
namespace TalnoZa.Progress
{
	public class PartItem
	{
		public PartItem(string name, decimal val)
		{
			mstrName = name;
			mdecValue = val;
		}

		public PartItem() {}

		private decimal mdecValue;

		public decimal Value
		{
			get { return mdecValue; }
			set { mdecValue = value; }
		}

		private string mstrName = string.Empty;
		public string Name
		{
			get { return mstrName; }
			set { mstrName = value; }
		}
	}
}
