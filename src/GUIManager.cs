/*
 * Draws a test button whose click shows a sample achievement popup.
 */
using UnityEngine;

public class GUIManager : MonoBehaviour
{
	void Start ()
	{

	}

	void OnGUI ()
	{
		if (GUI.Button (new Rect (0f, 0f, 400f, 100f), "Pop Achievement Notification")) {
			GKAchievementNotification.popAchievement ("Hello", "Put your Text Here");

		}
	}
}
