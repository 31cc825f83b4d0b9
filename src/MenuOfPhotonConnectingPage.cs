/*
 * Status page shown while connecting to Photon. Update keeps the connecting text while the state
 * is Connecting. Joining the lobby opens the room list only if the room manager still wants to
 * connect. Each failure callback shows a failure message and hides the platform activity view.
 */
using UnityEngine;

public class MenuOfPhotonConnectingPage : Photon.MonoBehaviour
{
	public UIButton backButton;
	public SpriteText infoText;

	// Use this for initialization
	void Start ()
	{
		infoText.Text = "CONNECTING TO SERVER...";
	}
	
	void OnDestroy()
	{
	}
	
	void Update()
	{
		if(PhotonNetwork.connectionState == ConnectionState.Connecting)
		{
			infoText.Text = "CONNECTING TO SERVER...";
		}
		else if(PhotonNetwork.connectionState == ConnectionState.Disconnected)
		{
			
		}
	}
	
	void OnJoinedLobby()
	{
		// When wantToConnect is false, joining the lobby leaves this page unchanged.
		if(PhotonNetworkRoomManager.inst.wantToConnect)
		{
			infoText.Text = string.Empty;
			MenuOfFirshPanelControl._instance.BringInPhotonRoomListPanel();
		}
	}
	
	void OnConnectionFail(DisconnectCause cause)
	{
		// The DisconnectCause value is appended straight after the message, with no separator.
		infoText.Text = "FAILED CONNECT TO SERVER" +cause;
		EtceteraPlatformBinding.HideActivityView();
	}

	void OnFailedToConnectToPhoton(DisconnectCause cause)
	{
		infoText.Text = "FAILED CONNECT TO SERVER"+cause;
		EtceteraPlatformBinding.HideActivityView();
	}

	void OnDisconnectedFromPhoton()
	{
		infoText.Text = "FAILED CONNECT TO SERVER";
		EtceteraPlatformBinding.HideActivityView();
	}
	
	void OnPhotonMaxCccuReached()
	{
		infoText.Text = "FAILED CONNECT TO SERVER";
		EtceteraPlatformBinding.HideActivityView();
	}
	
}
