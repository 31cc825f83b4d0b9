/*
 * Runs once when the menu starts and reopens the right panel. With an online Photon connection it
 * returns to the current room or, in the lobby, to the room list. Otherwise it opens the multi
 * panel only when LevelData.isPlayAgain is set.
 */
using UnityEngine;

public class MenuOfPlayAgainController : MonoBehaviour {
	void Start () {
        PhotonNetwork.isMessageQueueRunning = true;
        if (!PhotonNetwork.offlineMode && PhotonNetwork.connected)
        {
            if (PhotonNetwork.room != null)
            {
                MenuOfPhotonRoomPage roomPage = FindObjectOfType(typeof(MenuOfPhotonRoomPage)) as MenuOfPhotonRoomPage;
                roomPage.InitRoom();
                MenuOfFirshPanelControl._instance.BringInPhotonRoomPanel();
            }
            else if (PhotonNetwork.insideLobby)
            {
                MenuOfFirshPanelControl._instance.BringInPhotonRoomListPanel();
            }
        }
        else if (LevelData.isPlayAgain)
        {
            MenuOfFirshPanelControl._instance.BringInMultiPanel();
		}

		// Cleared on every path, so a later menu load does not repeat the play-again jump.
		LevelData.isPlayAgain = false;
	}
}
