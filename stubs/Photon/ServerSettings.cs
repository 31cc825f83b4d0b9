// Stand-in for Photon PUN 1.x's ServerSettings: the server address the game reads and sets (never contacted here) and the cloud region addresses.
public class ServerSettings
{
    public const string EUCloudServerUrl = "app-eu.exitgamescloud.com";
    public const string USCloudServerUrl = "app-us.exitgamescloud.com";
    public const string AsiaCloudServerUrl = "app-asia.exitgamescloud.com";
    public const string JPCloudServerUrl = "app-jp.exitgamescloud.com";

    public string ServerAddress = "127.0.0.1";
}
