/*
 * Callback signatures for notifications: one also receives the raised Exception.
 */
using System;

namespace Caldazo.Psicotropicos.Lib.Notification
{
	public delegate void ExceptionHandler(NotificationArgs e, Exception ex);

	public delegate void NotificationHandler(NotificationArgs e);
}
