namespace Caldazo.Psicotropicos.Lib.Notification
{
	/// <summary>
	/// Summary description for INotification.
	/// </summary>
	public interface INotification
	{
		/// <summary>
		/// Delivers the notification.
		/// </summary>
		void Send();
	}
}
