/*
 * Binds the settings page controls to UserProfile. Awake gives the volume sliders their saved
 * values, and Start shows the saved control mode, toggle states and labels. Start then registers
 * delegates that OnDestroy removes in the same set. Value changes are sent to ValueChangeDelegate,
 * which picks the control by its GameObject name, stores the new value and broadcasts it. Taps on
 * the wider slider buttons set the slider from the tap's horizontal position, and the control-mode
 * radio buttons go through ControlChangeDelegate.
 */
using UnityEngine;

public class MenuOfSettingPage : MonoBehaviour {
    public UISlider musicSlider;
    public UISlider soundSlider;

    public UIStateToggleBtn musicRadio;
    public UIStateToggleBtn soundRadio;

    public UIButton musicSliderButton;
    public UIButton soundSliderButton;

    public UIRadioBtn gravityControl;
    public UIRadioBtn joystickControl;

    public UIStateToggleBtn flipYRadio;

    public Color fadeCoolor;
    public Color normalColor;

    void Awake()
    {
        // The saved volumes become the sliders' default values here in Awake.
        musicSlider.defaultValue = MonoSingleton<UserProfile>.inst.MusicVolume;
        soundSlider.defaultValue = MonoSingleton<UserProfile>.inst.SoundVolume;
    }

    private void Start()
    {
        // Broadcasts and stores the saved control mode once so listeners start in sync with the
        // profile.
        ChangeControl(MonoSingleton<UserProfile>.inst.Control);
        if (MonoSingleton<UserProfile>.inst.Control == ControlType.ACCELERATION)
        {
            gravityControl.Value = true;
            joystickControl.Value = false;
            // Colors change only when both radio buttons have a text; the selected mode gets
            // normalColor and the other gets fadeCoolor.
            if( joystickControl != null &&  joystickControl.spriteText != null &&  gravityControl != null &&  gravityControl.spriteText != null )
            {
                joystickControl.spriteText.SetColor(fadeCoolor);
                gravityControl.spriteText.SetColor(normalColor);
            }
        }
        else
        {
            gravityControl.Value = false;
            joystickControl.Value = true;
            if (joystickControl != null && joystickControl.spriteText != null && gravityControl != null && gravityControl.spriteText != null)
            {
                joystickControl.spriteText.SetColor(normalColor);
                gravityControl.spriteText.SetColor(fadeCoolor);
            }
        }

        // Each tap button is as wide as its slider and twice as tall, so InputDelegate can turn a
        // tap's x position into a slider value.
        musicSliderButton.SetSize(musicSlider.width, musicSlider.height * 2);
        soundSliderButton.SetSize(soundSlider.width, soundSlider.height * 2);

        soundSlider.AddValueChangedDelegate(ValueChangeDelegate);
        musicSlider.AddValueChangedDelegate(ValueChangeDelegate);
        musicRadio.AddValueChangedDelegate(ValueChangeDelegate);
        soundRadio.AddValueChangedDelegate(ValueChangeDelegate);

        if (flipYRadio != null)
        {
            flipYRadio.AddValueChangedDelegate(ValueChangeDelegate);
        }
        
        musicSliderButton.AddInputDelegate(InputDelegate);
        soundSliderButton.AddInputDelegate(InputDelegate);

        gravityControl.AddValueChangedDelegate(ControlChangeDelegate);
        joystickControl.AddValueChangedDelegate(ControlChangeDelegate);

        if (MonoSingleton<UserProfile>.inst.MusicOn)
        {
            musicRadio.SetToggleState("true");
        }
        else
        {
            musicRadio.SetToggleState("false");
        }

        if (MonoSingleton<UserProfile>.inst.SoundOn)
        {
            soundRadio.SetToggleState("true");
        }
        else
        {
            soundRadio.SetToggleState("false");
        }

        if (flipYRadio != null)
        {
            // The flip setting is stored as an int, and only 1 counts as on.
            if (MonoSingleton<UserProfile>.inst.Invert_y == 1)
            {
                flipYRadio.SetToggleState("true");
            }
            else
            {
                flipYRadio.SetToggleState("false");
            }
        }

        // The localized labels are set only outside Training mode.
        if (MonoSingleton<UserProfile>.inst.gameInfo.gameMode != GameModes.Training)
        {
            if (gravityControl != null)
            {
                gravityControl.Text = MonoSingleton<LanguageManager>.inst.GetValue("ACCELEROMETER");
            }

            if (joystickControl != null)
            {
                joystickControl.Text = MonoSingleton<LanguageManager>.inst.GetValue("CONTROL PAD");
            }
        }
    }

    void OnDestroy()
    {
        musicSlider.RemoveValueChangedDelegate(ValueChangeDelegate);
        soundSlider.RemoveValueChangedDelegate(ValueChangeDelegate);
        musicRadio.RemoveValueChangedDelegate(ValueChangeDelegate);
        soundRadio.RemoveValueChangedDelegate(ValueChangeDelegate);

        if (flipYRadio != null)
        {
            flipYRadio.RemoveValueChangedDelegate(ValueChangeDelegate);
        }

        musicSliderButton.RemoveInputDelegate(InputDelegate);
        soundSliderButton.RemoveInputDelegate(InputDelegate);

        gravityControl.RemoveValueChangedDelegate(ControlChangeDelegate);
        joystickControl.RemoveValueChangedDelegate(ControlChangeDelegate);
    }

    public void ValueChangeDelegate(IUIObject obj)
    {
        // Controls are told apart by GameObject name, so these strings must match the scene
        // objects; an unmatched name changes nothing.
        switch (obj.name)
        {
            case "MusicSlider":
                MonoSingleton<UserProfile>.inst.MusicVolume = musicSlider.Value;
                Messenger<float>.Broadcast("ChangeMusicVolume", musicSlider.Value);
                break;
            case "SoundSlider":
                MonoSingleton<UserProfile>.inst.SoundVolume = soundSlider.Value;
                Messenger<float>.Broadcast("ChangeSoundVolume", soundSlider.Value);
                break;
            case "MusicRadioButton":
                // A state other than "true" or "false" leaves MusicOn unchanged, but the broadcast
                // still sends the stored value.
                if (musicRadio.StateName == "true")
                {
                    MonoSingleton<UserProfile>.inst.MusicOn = true;
                }
                else if (musicRadio.StateName == "false")
                {
                    MonoSingleton<UserProfile>.inst.MusicOn = false;
                }
                Messenger<bool>.Broadcast("TurnOnMusic", MonoSingleton<UserProfile>.inst.MusicOn);
                break;
            case "SoundRadioButton":
                if (soundRadio.StateName == "true")
                {
                    MonoSingleton<UserProfile>.inst.SoundOn = true;
                }
                else if (soundRadio.StateName == "false")
                {
                    MonoSingleton<UserProfile>.inst.SoundOn = false;
                }
                Messenger<bool>.Broadcast("TurnOnSound", MonoSingleton<UserProfile>.inst.SoundOn);
                break;
            case "FlipYRadioButton":
                if(flipYRadio.StateName == "true")
                {
                    MonoSingleton<UserProfile>.inst.Invert_y = 1;
                }
                else if(flipYRadio.StateName == "false")
                {
                    MonoSingleton<UserProfile>.inst.Invert_y = 0;
                }
                break;
        }
    }

    void InputDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            Transform tran = ptr.targetObj.transform;
            UIButton button = tran.GetComponent<UIButton>();
            // The slider value is the tap's distance from the button's left edge divided by the
            // button width. If the left edge is at -2, the width is 4 and the tap is at x = 1, the
            // value is 3 / 4 = 0.75.
            float left = tran.position.x + button.TopLeft.x;
            float right = tran.position.x + button.BottomRight.x;
            Vector3 posi = UIManager.instance.rayCamera.ScreenToWorldPoint(ptr.devicePos);
            float value = (posi.x - left) / button.width;
            switch (ptr.targetObj.name)
            {
                case "MusicSliderButton":
                    musicSlider.Value = value;
                    break;
                case "SoundSliderButton":
                    soundSlider.Value = value;
                    break;
            }
        }
    }

    void ControlChangeDelegate(IUIObject obj)
    {
        // Only the joystick radio button's event is handled: false means acceleration and true
        // means joystick, which keeps both buttons' colors and the stored mode consistent.
        if(obj.name == "JoystickControl")
        {
            if(joystickControl.Value == false)
            {
                joystickControl.spriteText.SetColor(fadeCoolor);
                gravityControl.spriteText.SetColor(normalColor);
                ChangeControl(ControlType.ACCELERATION);
            }
            else
            {
                joystickControl.spriteText.SetColor(normalColor);
                gravityControl.spriteText.SetColor(fadeCoolor);
                ChangeControl(ControlType.JOYSTICK);
            }
        }
    }

    void ChangeControl(ControlType control)
    {
        // Listeners are told the new mode before the profile stores it.
        Messenger<ControlType>.Broadcast("ChangeControlMode", control);
        MonoSingleton<UserProfile>.inst.Control = control;
    }
}
