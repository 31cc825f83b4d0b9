/*
 * Text-entry page with three modes: naming a room to create, naming a room to join, or changing
 * the player's alias. Messages registered in Awake choose the mode and reset the controls. The
 * done button then acts on that mode, and Photon callbacks re-enable the controls and either move
 * on to the room panel or show an error. While the on-screen keyboard is visible, the page is
 * raised and other UI input is blocked.
 */
using UnityEngine;
using System.Collections;

public class MenuOfNameInputPage : Photon.MonoBehaviour
{
	/// <summary>
	/// These custom room property keys are passed to CreateRoom as the ones shown in the lobby
	/// listing.
	/// </summary>
	private string[] listToLobby = new string[6]{"RequireLevel", "RoomStatus", "Platform", "GameInfo", "MasterLevel", "showTime"};
	public UITextField nameInput;
	public UIButton doneButton;
	public SpriteText infoText;
	public UIButton clearBtn;

	private enum InputType{JoinRoom, CreateRoom, ChangeAlias}
	private InputType inputType;
	
	Transform myTransform;
	
	Hashtable roomProperty;
		
	private Vector3 localPosition;
	/// <summary>
	/// Holds the keyboard state that Update saw last, so the page moves only once each time the
	/// keyboard shows or hides.
	/// </summary>
	bool isVisiable;
	
	// Use this for initialization
	void Awake ()
	{
		// Registering here in Awake lets these messages be handled even before Start has run.
		Messenger<Hashtable>.AddListener("InitNameInput_CreateRoom", InitNameInput_CreateRoom);
		Messenger.AddListener("InitNameInput_JoinRoom", InitNameInput_JoinRoom);
		Messenger.AddListener("InitNameInput_ChangeAlias", InitNameInput_ChangeAlias);
	
		myTransform = transform;
		localPosition = myTransform.localPosition;
	}
	
	void Start()
	{
		doneButton.AddInputDelegate(InputDelegate);
		clearBtn.AddInputDelegate(InputDelegate);

		// A stored NEEDCHANGENAME of "true" opens the page straight into alias mode.
		// InitNameInput_ChangeAlias sets it back to "false", so this happens only once.
		if (PlayerPrefs.HasKey(PlayerPrefsManager.NEEDCHANGENAME))
		{
			if (PlayerPrefs.GetString(PlayerPrefsManager.NEEDCHANGENAME) == "true")
			{
				InitNameInput_ChangeAlias();
				MenuOfSecondPanelControl._instance.BringInNameInputPanel();
			}
		}
	}
	
	void OnDestroy()
	{
		doneButton.RemoveInputDelegate(InputDelegate);
		clearBtn.RemoveInputDelegate(InputDelegate);
		Messenger<Hashtable>.RemoveListener("InitNameInput_CreateRoom", InitNameInput_CreateRoom);
		Messenger.RemoveListener("InitNameInput_JoinRoom", InitNameInput_JoinRoom);
		Messenger.RemoveListener("InitNameInput_ChangeAlias", InitNameInput_ChangeAlias);
	}
	
	void InputDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// Done Button
			if (ptr.targetObj.gameObject.name == doneButton.name)
			{
				MenuOfSecondPanelControl._instance.EnableTransparenPanelTap(true);
				
				// An empty name only shows an error, with wording that depends on the mode.
				if(nameInput.Text.Length == 0)
				{
					if(inputType == InputType.ChangeAlias)
						infoText.Text = Color.red+"Name is empty!";
					else
						infoText.Text = Color.red+"Room name is empty!";
						
				}
				else if(inputType == InputType.CreateRoom && PhotonNetwork.insideLobby)
				{
					// The room properties must hold a GameInfo entry. Its string is parsed here
					// only to choose which analytics report to send.
					PhotonNetwork.CreateRoom(nameInput.Text, true, true, PhotonNetworkRoomManager.inst.playerMaxNum, roomProperty, listToLobby);
					GameInfo gameInfo = new GameInfo(roomProperty["GameInfo"].ToString());
					// The controls stay locked until OnCreatedRoom or OnPhotonCreateRoomFailed
					// unlocks them. Create and join both need PhotonNetwork.insideLobby; outside
					// the lobby, a tap with a non-empty name in either mode does nothing.
					nameInput.controlIsEnabled = false;
					doneButton.controlIsEnabled = false;
					doneButton.Text = "Waiting...";
					clearBtn.Hide(true);
					if(gameInfo.gameMode == GameModes.SUR_COOP)
					{
						AnalyticsManager.inst.ReportOnlineCoopMaster();
					}
					else if(gameInfo.gameMode == GameModes.VER_1v1)
					{
						AnalyticsManager.inst.ReportOnlineBattle1V1_Master();
					}
					else if(gameInfo.gameMode == GameModes.VER_2v2)
					{
						AnalyticsManager.inst.ReportOnlineBattle2V2_Master();
					}
				}
				else if(inputType == InputType.JoinRoom && PhotonNetwork.insideLobby)
				{
					// The join waits in the same locked state until OnJoinedRoom or
					// OnPhotonJoinRoomFailed.
					PhotonNetwork.JoinRoom(nameInput.Text);
					nameInput.controlIsEnabled = false;
					doneButton.controlIsEnabled = false;
					doneButton.Text = "Waiting...";
					clearBtn.Hide(true);
				}
				else if(inputType == InputType.ChangeAlias)
				{
					// The alias is saved, uploaded and broadcast, and then the panel closes. Step
					// 1 goes out only when IsNewer and IsFinishBuy are both false.
					UserProfile.inst.UserAlias = nameInput.Text;
					UserProfile.inst.UploadUserProfile();
					Messenger.Broadcast("UpdateUserAlias");
					MenuOfSecondPanelControl._instance.DismissCurrentPanel();
					if(!UserProfile.inst.IsNewer && !UserProfile.inst.IsFinishBuy)
					{
						Messenger<int>.Broadcast("Step", 1);
					}
				}
			}
			else if(ptr.targetObj.gameObject.name == clearBtn.name)
			{
				nameInput.Text = string.Empty;
			}
		}
	}

	void InitNameInput_CreateRoom(Hashtable roomProperty)
	{
		clearBtn.Hide(false);
		doneButton.controlIsEnabled = true;
		nameInput.controlIsEnabled = true;
		nameInput.maxLength = 10;
		nameInput.spriteText.maxWidth = 0;
		// Suggests a name from Room0 to Room9999, at most 8 characters, which fits the
		// 10-character limit.
		nameInput.Text = "Room" + Random.Range(0, 10000);
		inputType = InputType.CreateRoom;
		this.roomProperty = roomProperty;
		doneButton.Text = "done";
		infoText.Text = "Please enter the room name";
	}
	
	void InitNameInput_JoinRoom()
	{
		clearBtn.Hide(false);
		doneButton.controlIsEnabled = true;
		nameInput.controlIsEnabled = true;
		nameInput.maxLength = 10;
		nameInput.spriteText.maxWidth = 0;
		nameInput.Text = string.Empty;
		inputType = InputType.JoinRoom;
		doneButton.Text = "done";
		infoText.Text = "Please enter the room name";
	}
	
	void InitNameInput_ChangeAlias()
	{
		// PlayerPrefs keeps this flag, so the forced prompt from Start is not shown again on later
		// loads.
		PlayerPrefs.SetString(PlayerPrefsManager.NEEDCHANGENAME, "false");

		clearBtn.Hide(false);
		doneButton.controlIsEnabled = true;
		nameInput.controlIsEnabled = true;
		nameInput.maxLength = 10;
		// A longer stored alias is cut to 10 characters; a 12-character alias keeps only its first
		// 10. That value is written back to the profile and broadcast here, before the user taps
		// done.
		if(UserProfile.inst.UserAlias.Length > nameInput.maxLength)
		{
			nameInput.Text = UserProfile.inst.UserAlias.Substring(0, nameInput.maxLength);
		}
		else
		{
			nameInput.Text = UserProfile.inst.UserAlias;
		}
		nameInput.spriteText.maxWidth = 500;
		inputType = InputType.ChangeAlias;
		doneButton.Text = "done";
		infoText.Text = "PLEASE ENTER A NAME";
		
		UserProfile.inst.UserAlias = nameInput.Text;
		Messenger.Broadcast("UpdateUserAlias");
	}
	
	void OnPhotonCreateRoomFailed()
	{
		clearBtn.Hide(false);
		doneButton.controlIsEnabled = true;
		nameInput.controlIsEnabled = true;
		infoText.Text = "Failed To Create Room";
		doneButton.Text = "done";
	}
	
	/// <summary>
	/// Unlike the create failure, this also hides the platform activity view.
	/// </summary>
	void OnPhotonJoinRoomFailed()
	{
		EtceteraPlatformBinding.HideActivityView();
		clearBtn.Hide(false);
		doneButton.controlIsEnabled = true;
		nameInput.controlIsEnabled = true;
		infoText.Text = "Can not find the room,please enter another room name";
		doneButton.Text = "done";
	}
	
	void OnCreatedRoom()
	{
		clearBtn.Hide(false);
		doneButton.controlIsEnabled = true;
		nameInput.controlIsEnabled = true;
		MenuOfFirshPanelControl._instance.BringInPhotonRoomPanel();
		MenuOfSecondPanelControl._instance.DismissCurrentPanel();
	}
	
	void OnJoinedRoom()
	{
		clearBtn.Hide(false);
		doneButton.controlIsEnabled = true;
		nameInput.controlIsEnabled = true;

		// The joined room must carry a RoomStatus property whose string matches a RoomStatus name.
		// Only a room in Wait opens the room panel, but this page closes in every case.
		RoomStatus status = (RoomStatus)System.Enum.Parse(typeof(RoomStatus), PhotonNetwork.room.customProperties["RoomStatus"].ToString());
		if(status == RoomStatus.Wait)
		{
			MenuOfFirshPanelControl._instance.BringInPhotonRoomPanel();
		}
		MenuOfSecondPanelControl._instance.DismissCurrentPanel();
	}
	
	/// <summary>
	/// When the keyboard appears, the page rises 150 units; when it hides, the page drops by the
	/// same amount. Both moves start from the current position, so the net change is zero unless
	/// something else moves the page in between.
	/// </summary>
	void Update()
	{
		if(TouchScreenKeyboard.visible) 
		{ 
			if (isVisiable == false)
			{
				isVisiable = true;
				localPosition = myTransform.localPosition;
				localPosition.y += 150f;
				MoveTransform(localPosition);
				UIManager.instance.blockInput = true;
			}
		}
		else
		{
			if (isVisiable == true)
			{
				isVisiable = false;
				localPosition = myTransform.localPosition;
				localPosition.y -= 150f; 
				MoveTransform(localPosition);
				UIManager.instance.blockInput = false;
			}
		}
	}
	
	void MoveTransform(Vector3 localPosition)
	{
	   myTransform.localPosition = localPosition;
	}
}
