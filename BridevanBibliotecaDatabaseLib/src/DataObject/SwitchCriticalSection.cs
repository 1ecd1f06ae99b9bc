/*
 * Serializes database calls on demand: with the static SwitchLock on, construction enters a
 * Monitor on the given object and Dispose exits it. The switch is read once, at construction, so
 * toggling it mid-block stays balanced.
 */
using System;
using System.Threading;

namespace Bridevan.Biblioteca.DatabaseLib.DataObject
{
	public class SwitchCriticalSection:IDisposable
	{
		object mobjSyncRoot;
		bool mblnLocked;
		
		public static bool SwitchLock
		{
			get{ return mblnLockSwitch;}
			set{mblnLockSwitch = value;}
		}
		
		private static bool mblnLockSwitch;
		
		public SwitchCriticalSection(object objSyncRoot)
		{
			if(objSyncRoot==null)
				throw new ArgumentNullException("objSyncRoot");
			mobjSyncRoot = objSyncRoot;
			if(mblnLockSwitch)
			{
				Monitor.Enter(this.mobjSyncRoot);
				mblnLocked = true;
			}
		}
		
		public void Dispose()
		{
			if(mblnLocked)
			{
				Monitor.Exit(this.mobjSyncRoot);
			}
		}
	}
}
