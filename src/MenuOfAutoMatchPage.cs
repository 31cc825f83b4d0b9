/*
 * Drives the auto-match searching screen: "EnableAutoMatch" starts or cancels a search, Update
 * fills the circular progress bar until searchingTime runs out, and "InitAutoMatchPage" ends the
 * search in a success or failure state. The component's enabled flag doubles as the search-running
 * flag, since Update runs only while it is set, and each way out clears it before calling
 * CnacelMatch or SuccessMath.
 */
using UnityEngine;

public class MenuOfAutoMatchPage : MonoBehaviour
{
    public SpriteText connectingText;
    public CircleProgressBar circleProgressBar;
    public UIButton backButton;

    private float searchingTempTime = 0;  //the given time
    public float searchingTime = 10;    //searching the time;


    void Awake()
    {
        // Starts disabled so the timer does not run until an "EnableAutoMatch" true message
        // arrives.
        this.enabled = false;
        this.backButton.AddInputDelegate(InputDelegate);
        Messenger<bool>.AddListener("EnableAutoMatch", EnableThis);
        Messenger<bool>.AddListener("InitAutoMatchPage", InitAutoMatchPage);
    }

    void OnDestroy()
    {
        this.backButton.RemoveInputDelegate(InputDelegate);
        Messenger<bool>.RemoveListener("EnableAutoMatch", EnableThis);
        Messenger<bool>.RemoveListener("InitAutoMatchPage", InitAutoMatchPage);
    }

    void InitAutoMatchPage(bool success)
    {
        if (!success)
        {
            this.enabled = false;
            CnacelMatch();
        }
        else
        {
            this.enabled = false;
            SuccessMath();
        }
    }

    void EnableThis(bool enabled)
    {
        this.enabled = enabled;
        if (enabled)
        {
            StartMatch();
        }
        else
        {
            CnacelMatch();
        }
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {

    }

    void Update()
    {
        // Example: with searchingTime 10, after 5 seconds the bar shows 0.5. The value is written
        // before time is added, so the last value shown is just below 1; a searchingTime of 0 or
        // less goes straight to the timeout branch without dividing.
        if (searchingTempTime < searchingTime)
        {
            circleProgressBar.Value = searchingTempTime / searchingTime;
            searchingTempTime += Time.deltaTime;
        }
        else
        {
            this.enabled = false;
            CnacelMatch();
        }
    }

    void InputDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // Backing out also clears the session controller's wantToConnect flag before the
            // request is cancelled.
            GKSessionController.inst.wantToConnect = false;
            this.enabled = false;
            CnacelMatch();
        }
    }

    void StartMatch()
    {
        connectingText.Text = "SEARCHING FOR GAME...";
        circleProgressBar.Value = 0;
        searchingTempTime = 0;
        circleProgressBar.Hide(false);
    }

    void CnacelMatch()
    {
        GameCenterMultiplayerBinding.cancelProgrammaticMatchRequest();
        circleProgressBar.Hide(true);
        connectingText.Text = "SEARCHING FAILED. PLEASE TRY AGAIN LATER.";
    }

    void SuccessMath()
    {

        GameCenterMultiplayerBinding.cancelProgrammaticMatchRequest();
        circleProgressBar.Hide(true);
        connectingText.Text = string.Empty;
    }


}
