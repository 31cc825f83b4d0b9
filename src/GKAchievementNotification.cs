/*
 * Shows an achievement popup by passing a title and text to a native function.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class GKAchievementNotification {

	#region Fields

	[DllImport ("__Internal")]
		private static extern void _gameCenterPopAchievement (string title, string content);

	#endregion Fields

	#region Methods

	public static void popAchievement (string title, string content)
	{
		// The native import is called only on iPhone players, so other platforms show nothing.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			_gameCenterPopAchievement (title, content);
	}

	#endregion Methods
}
