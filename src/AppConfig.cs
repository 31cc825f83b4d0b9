/*
 * Holds the app's settings as a Unity asset: the hosting choice, an IP address, the app id and
 * version, a set of service URLs and three keys. SetAppConfig branches on HostType.
 */
using UnityEngine;

public class AppConfig : ScriptableObject
{
	public enum HostingOption
	{
		LocalHost,
		LAN,
		Online
	}

	/// <summary>
	/// Chooses between LocalHost, LAN and Online, which SetAppConfig switches on.
	/// </summary>
	public AppConfig.HostingOption HostType;

	public string ipAddress;

	public string appId = "com.fenverix.ace";

	public string version = "1.1";

	public string url_version = string.Empty;

	public string url_server_ios = string.Empty;

	public string url_discount_ios = string.Empty;

	public string url_upgrade_ios = string.Empty;

	public string url_information = string.Empty;

	public string url_leaderboard = string.Empty;

	public string url_Date = string.Empty;

	public string url_Push = string.Empty;

	public string url_getrobot_ios = string.Empty;

	public string url_iapvalidator_ios = string.Empty;

	/// <summary>
	/// These keys start empty and have to be set on the asset.
	/// </summary>
	public string serverKey = string.Empty;

	public string profileKey = string.Empty;

	public string googleKey = string.Empty;

	public void SetAppConfig()
	{
		switch (HostType)
		{
		}
	}
}
