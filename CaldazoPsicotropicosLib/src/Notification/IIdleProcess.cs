namespace Caldazo.Psicotropicos.Lib.Notification
{
	/// <summary>
	/// Summary description for IIdleProcess.
	/// </summary>
	public interface IIdleProcess
	{
		/// <summary>
		/// Work to run when the application is idle.
		/// </summary>
		void DoProcess();
	}
}
