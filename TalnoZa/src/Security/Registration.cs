/*
 * Exposes a static shared instance whose SetRegistration stores the given key beside the result of
 * BlebsGen.Generate(); IsValid stays false until both are stored.
 */
namespace TalnoZa.Security
{
	/// <summary>
	/// Summary description for Registration.
	/// </summary>
	public class Registration
	{
		public static Registration Instance
		{
			get { 
				return mobjInstance; }
		}

		public Registration()
		{
		}

		private static Registration mobjInstance = new Registration();

		private byte[] mbytExternalKey = null;
		private byte[] mbytInternalKey = null;

		internal bool IsValid
		{
			get 
			{ 
				if(mbytInternalKey == null) 
					return false;
				if(mbytExternalKey == null) 
					return false;

				if(mbytInternalKey.Length != mbytExternalKey.Length)
					return false;
				int i;
				// Only even indexes are compared: for 4-byte keys, bytes 0 and 2 must match.
				for(i = 0;i <mbytInternalKey.Length; i+=2)
					if(mbytInternalKey[i] != mbytExternalKey[i])
						return false;
				return true;
			}
		}

		public void SetRegistration(byte [] regKey)
		{
			mbytExternalKey = regKey;
			mbytInternalKey = BlebsGen.Generate();
		}
	}
}
