/*
 * Holds the game's shared names, resource path prefixes, default settings and numeric tuning
 * values as compile-time constants. Other classes read them through the class name; for example,
 * SkyBoxCameraController uses FIELD_OF_VIEW and SKYBOX_POSITION_X. Because these are const, C#
 * copies each value into the code that reads it, so a changed value only reaches callers that are
 * rebuilt.
 */
using UnityEngine;

public class Constant
{
	public const string GAME_MODE = "GameMode";

	public const string NETWORK_MODE = "NetworkMode";

	public const string GAME_KIT = "GameKit";

	public const string GAME_CENTER = "GameCenter";

	public const string SURVIVE = "SurviveMode";

	public const string BATTLE = "BattleMode";

	public const string COOPERATION = "CooperationMode";

	public const string SINGLE = "SingleMode";

	/// <summary>
	/// The stored string is "NetwoekAI". Any saved data or lookup that uses it must match this
	/// exact spelling.
	/// </summary>
	public const string NETWORKAI = "NetwoekAI";

	public const string TUTORIAL = "Tutorial";

	public const string TERRAIN = "Terrain";

	public const string WATER = "Water";

	public const string SKYBOX = "SkyBox";

	public const string PLAYER = "Player";

	public const string OTHER_PLAYER = "OtherPlayer";

	public const string AIPLAYER = "AIPlayer";

	public const string PLAYER_FIGHTER_NAME = "PlayerFighterName";

	public const string OTHER_PLAYER_FIGHTER_NAME = "OtherPlayerFighterName";

	public const string OTHER_PLAYER_MISSILE_NAME = "OtherPlayerMissileName";

	public const string OTHER_PLAYER_CANNON_NAME = "OtherPlayerCannonName";

	public const string NONE = "None";

	public const string ML = "ML";

	public const string MR = "MR";

	/// <summary>
	/// These path prefixes end in "/", so a name can be appended directly. For example,
	/// FIGHTER_PATH followed by F16 forms "Fighters/F-16".
	/// </summary>
	public const string TERRAIN_PATH = "Terrains/";

	public const string FIGHTER_PATH = "Fighters/";

	public const string AI_PATH = "AI/";

	public const string WAVE = "Wave";

	/// <summary>
	/// This is written out in full rather than built from FIGHTER_PATH and AI_ENEMY, though it
	/// holds the same text. Changing either of those leaves this value as it is.
	/// </summary>
	public const string AI_FIGHTER = "Fighters/AIEnemy";

	public const string PLAYER_ENEMY = "PlayerEnemy";

	public const string AI_ENEMY = "AIEnemy";

	public const string F16 = "F-16";

	public const string F117 = "F-117";

	public const string SNOW_TERRAIN = "SnowTerrain";

	public const string CANYON_TERRAIN = "CanyonTerrain";

	public const string DOCUMENTS = "Documents";

	public const string LEVEL1 = "Level1";

	public const string LEVEL2 = "Level2";

	public const string LEVEL3 = "Level3";

	public const string LEVEL4 = "Level4";

	public const string LOADINGLEVEL = "Loading";

	public const string MUSIC_VOLUME = "MusicVolume";

	public const string VOICE_VOLUME = "VoiceVolume";

	public const string SENSITIVITY = "Sensitivity";

	public const string CONTROL = "Control";

	public const string TOUCH = "Touch";

	public const string ACCELERATION = "Acceleration";

	public const string MUSIC_STATE = "MusicState";

	public const string VOICE_STATE = "VoiceState";

	/// <summary>
	/// The DEFUALT spelling is part of these constant names, and any code that references them must
	/// use it.
	/// </summary>
	public const bool DEFUALT_STATE = true;

	/// <summary>
	/// This holds the same text as TOUCH, so touch control is the default. Comparing it with TOUCH
	/// matches, but comparing it with ACCELERATION does not.
	/// </summary>
	public const string DEFUALT_CONTROL = "Touch";

	public const float DEFAULT_VOLUME = 1f;

	public const float DEFAULT_SENSITIVITY = 1f;

	public const string PLAYER_POSITION = "PlayerPosition";

	public const string OTHER_PLAYER_POSITION = "OtherPlayerPosition";

	public const string EXP = "Experience";

	public const int CREDIT_FACTOR_SURVIVE_WAVE = 3;

	public const int CREDIT_FACTOR_SURVIVE = 3;

	public const int EXP_FACTOR_SURVIVE_WAVE = 1;

	public const int EXP_FACTOR_SURVIVE = 1;

	public const string CLIENT = "Client";

	public const string SERVER = "Server";

	public const string BASE_MISSILE = "A11";

	public const string BASE_CANNON = "R220";

	public const int TIME = 150;

	/// <summary>
	/// This suffix is appended to a name to mark the copy owned by another player.
	/// </summary>
	public const string OTHERPLAYERAPPEND = "_O";

	public const int RESURRECTIONTIME = 5;

	public const int WAVEINTERVAL = 5;

	/// <summary>
	/// SkyBoxCameraController sets its own far clip plane directly (42000) rather than reading
	/// FAR_CLIP_PLANE_OF_SKYBOXCAMERA.
	/// </summary>
	public const float FIELD_OF_VIEW = 60f;

	public const float FAR_CLIP_PLANE_OF_SKYBOXCAMERA = 30000f;

	public const float FAR_CLIP_PLANE = 10000f;

	public const float TERRAIN_POSITION_X = 0f;

	/// <summary>
	/// SkyBoxCameraController adds this value to the active camera's x position each LateUpdate. A
	/// camera at x = 100 therefore places the sky camera at x = 50100, with the same y, z and
	/// rotation.
	/// </summary>
	public const float SKYBOX_POSITION_X = 50000f;
}
