/*
 * Builds the create-room page: Start wires the mode radios, time slider and OK/Back buttons to
 * handlers and sets defaults, and OnDestroy unwires them. The slider handler snaps values to fixed
 * steps and stores the resulting gameTime. The radio handlers show or hide the player-count and
 * time controls. An OK tap turns that state into a GameInfo and a property table that is broadcast
 * for the name-input step.
 */
using UnityEngine;
using System.Collections;

public class MenuOfCreateRoomPage : MonoBehaviour {
	public UIButton okButton;
	public UIButton backButton;

	public UIRadioBtn endlessModeRadio;
	public UIRadioBtn battleModeRadio;
	public UIRadioBtn oneVSoneModeRadio;
	public UIRadioBtn twoVStwoModeRadio;

	public SpriteText oneSpritText;
	public SpriteText twoSpritText;
	public PackedSprite timeSliderBKG;
	public UISlider timeSlider;
	public UIButton timeSliderButton;
	public float maxTime = 6f;
	public float segmentNum = 3;

	/// <summary>
	/// Last snapped slider value, used to judge the size and direction of the next slider move.
	/// </summary>
	float preVal;

	public SpriteText timeText;
	public SpriteText endlessModeText;
	public SpriteText battleModeText;
	int gameTime;

	// Use this for initialization
	void Start () {

		timeSliderButton.SetSize(timeSliderBKG.width, timeSliderBKG.height*2);

		endlessModeRadio.AddValueChangedDelegate(ValueChangedDelegate);
		oneVSoneModeRadio.AddValueChangedDelegate(ValueChangedDelegate);
		twoVStwoModeRadio.AddValueChangedDelegate(ValueChangedDelegate);
		okButton.AddInputDelegate(ButtonDelegate);
		backButton.AddInputDelegate(ButtonDelegate);
		timeSlider.AddValueChangedDelegate(ValueChangedDelegate);
		timeSliderButton.AddInputDelegate(InputDelegate);

		okButton.Text = LanguageManager.inst.GetValue("OK");
		backButton.Text = LanguageManager.inst.GetValue("BACK");

		oneVSoneModeRadio.Value = true;
		twoVStwoModeRadio.Value = false;

		endlessModeRadio.Value = true;
		battleModeRadio.Value = false;

		endlessModeRadio.Value = true;
		timeSlider.Value = 0.34f;
		preVal = timeSlider.Value;

		endlessModeText.Text = LanguageManager.inst.GetValue("Survival Mode");
		battleModeText.Text = LanguageManager.inst.GetValue("PvP Mode");
	}

	void OnDestroy () {
		endlessModeRadio.RemoveValueChangedDelegate(ValueChangedDelegate);
		timeSlider.RemoveValueChangedDelegate(ValueChangedDelegate);
		oneVSoneModeRadio.RemoveValueChangedDelegate(ValueChangedDelegate);
		twoVStwoModeRadio.RemoveValueChangedDelegate(ValueChangedDelegate);
		timeSliderButton.RemoveInputDelegate(InputDelegate);

		okButton.RemoveInputDelegate(ButtonDelegate);
		backButton.RemoveInputDelegate(ButtonDelegate);
	}

	void ValueChangedDelegate(IUIObject obj){
		switch(obj.name){
			// With segmentNum 3 and maxTime 6, a move from 0.34 to 0.45 is under one step, so it
			// is pushed up by 1/3 to 0.783, rounds to 2/3 and gives gameTime 4; moves under 0.05
			// are ignored.
			case "TimeSlider":
				float offset = timeSlider.Value;
				if(Mathf.Abs(preVal-offset)<0.05f)return;
				// Detached while this case writes timeSlider.Value, so that write is not handled
				// again by this method, and reattached once the label is updated.
				timeSlider.RemoveValueChangedDelegate(ValueChangedDelegate);
				
				if(Mathf.Abs(offset-preVal)<1f/segmentNum){
					if(offset>preVal){
						offset += 1f/segmentNum;
					}else if(offset<preVal){
						offset -= 1f/segmentNum;
					}
				}
				// The 0.3 floor rounds to 1/3, so snapped values are 1/3, 2/3 or 1, giving a
				// gameTime of 2, 4 or 6 with the defaults.
				offset = Mathf.Clamp(offset,0.3f,1f);
				timeSlider.Value = Mathf.Round(offset * segmentNum) / segmentNum;
				preVal = timeSlider.Value;
				gameTime = Mathf.RoundToInt(timeSlider.Value*maxTime);
				timeText.Text = "Time [#FCF202]("+gameTime+")";
				timeSlider.AddValueChangedDelegate(ValueChangedDelegate);
				break;
			// Survival hides both the player count and the time slider; otherwise the time slider
			// shows only when 1v1 is not selected.
			case "EndlessModeRadioButton":
				if(endlessModeRadio.Value){
					HidePlayNum(true);
					HideTimeSlider(true);
				}else{
					HidePlayNum(false);
					if(oneVSoneModeRadio.Value){
						HideTimeSlider(true);
					}else{
						HideTimeSlider(false);
					}
				}
				break;
			case "1V1RadioButton":
				if(oneVSoneModeRadio.Value){
					HideTimeSlider(true);
				}else{
					HideTimeSlider(false);
				}
				break;
			// Only 2v2 shows the time slider, because 1v1 gets a fixed length in CreateRoom.
			case "2V2RadioButton":
				if(twoVStwoModeRadio.Value){
					HideTimeSlider(false);
				}else{
					HideTimeSlider(true);
				}
				break;
		}
	}

	void InputDelegate(ref POINTER_INFO ptr){
		// Maps the tap to a fraction of the button's width: a left edge of -2, a width of 4 and a
		// tap at world x 1 give 0.75, which is written straight to the slider.
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP){

			Transform t = ptr.targetObj.transform;
			UIButton button = t.GetComponent<UIButton>();

			float left = t.position.x+button.TopLeft.x;
			float right = t.position.x+button.BottomRight.x;
			float centre = (UIManager.instance.rayCamera.ScreenToWorldPoint(ptr.devicePos).x-left)/button.width;

			timeSlider.Value = centre;
		}
	}

	void ButtonDelegate(ref POINTER_INFO ptr){
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP){

			// A false result from MenuUtil.CheckEventExec drops the tap.
			if(!MenuUtil.CheckEventExec(ptr.targetObj.name)){
				return;
			}

			switch(ptr.targetObj.name){
			case "OKButton":
				CreateRoom();
				break;
			case "BackButton":
				break;
			}
		}
	}

	/// <summary>
	/// Survival gives SUR_COOP for 2 players with time 0. 1v1 gives VER_1v1 for 2 players and 180
	/// seconds. 2v2 gives VER_2v2 for 4 players and gameTime minutes in seconds, so 4 becomes 240.
	/// </summary>
	void CreateRoom(){
		Hashtable overwriteProps = new Hashtable();

		if(endlessModeRadio.Value){
			UserProfile.inst.gameInfo = new GameInfo(GameModes.SUR_COOP, NetModes.PHOTON, MapSelector.MapIndex.ToString(), "3", 0);
			PhotonNetworkRoomManager.inst.playerMaxNum = 2;
		}else if(battleModeRadio.Value){
			if(oneVSoneModeRadio.Value){
				UserProfile.inst.gameInfo = new GameInfo(GameModes.VER_1v1, NetModes.PHOTON, MapSelector.MapIndex.ToString(), "1", 3*60);
				PhotonNetworkRoomManager.inst.playerMaxNum = 2;
			}else if(twoVStwoModeRadio.Value){
				UserProfile.inst.gameInfo = new GameInfo(GameModes.VER_2v2, NetModes.PHOTON, MapSelector.MapIndex.ToString(), "2", gameTime*60);
				PhotonNetworkRoomManager.inst.playerMaxNum = 4;
			}
		}
		
		overwriteProps.Add ("Platform", Application.platform.ToString());
		overwriteProps.Add ("RequireLevel", "0");
		overwriteProps.Add ("RoomStatus", RoomStatus.Wait.ToString());
		overwriteProps.Add ("GameInfo", UserProfile.inst.gameInfo.ToString());
		overwriteProps.Add ("MasterLevel", UserProfile.inst.Level);
		overwriteProps.Add ("showTime", string.Empty);
		
		// The room is not created here; the table goes to whatever listens for
		// InitNameInput_CreateRoom.
		Messenger<Hashtable>.Broadcast("InitNameInput_CreateRoom", overwriteProps);
	}

	void HideTimeSlider(bool hide){
		timeSliderBKG.Hide(hide);
		timeSlider.Hide(hide);
		timeText.Hide(hide);
		timeSliderButton.Hide(hide);
	}

	void HidePlayNum(bool hide){
		oneVSoneModeRadio.Hide(hide);
		twoVStwoModeRadio.Hide(hide);
		oneSpritText.Hide(hide);
		twoSpritText.Hide(hide);
	}
}
