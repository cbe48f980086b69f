/*
 * Calls into the iOS side of the app: asks the device for permission to show local notifications.
 */
using NativeDevice;

public static class GLTiOSNativeCall
{
	public static void RegisterNotifications()
	{
		LocalNotifications.RegisterForNotifications();
	}
}
