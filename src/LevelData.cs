/*
 * Static state shared across scene loads; DebugX writes the target scene name to level before
 * loading it.
 */
using UnityEngine;

public static class LevelData
{
	public static bool isPlayAgain = false;

	public static string level = string.Empty;
}
