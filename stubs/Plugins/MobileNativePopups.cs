// Stand-in for the native popups plug-in (TheNextFlow.UnityPlugins): a dialog prints itself and its button is
// pressed at once.
using System;

namespace TheNextFlow.UnityPlugins
{
	public static class MobileNativePopups
	{
		public static void OpenAlertDialog(string title, string message, string button, Action onButton)
		{
			Console.WriteLine("[Dialog] " + title + ": " + message + " [" + button + "]");
			onButton?.Invoke();
		}
	}
}
