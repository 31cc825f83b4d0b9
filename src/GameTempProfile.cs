/*
 * Holds the game mode and network mode as static strings shared program-wide.
 */
using UnityEngine;

public class GameTempProfile : MonoBehaviour {
	public static string gameMode = "SingleMode";
	public static string netMode = string.Empty;
}
