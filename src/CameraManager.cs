/*
 * Singleton that decides which scene camera is active and records which perspective that is. Every
 * switch goes through the CurrentCamera setter, which disables the old camera, enables the new one
 * and turns its post effect on or off. SwitchToFreedomPerspective and SwitchToMainPerspective move
 * between the freedom camera and the main camera and broadcast InPerspectiveAction. A
 * "PlayerDestroy" message heard while the auto camera is active hands the view to the look-on
 * camera. ShakeCamera runs an iTween value tween that jitters the active camera and then puts it
 * back.
 */
using UnityEngine;

public class CameraManager : MonoSingleton<CameraManager> {

    /// <summary>
    /// Backing field for CurrentCamera; only the setter enables or disables cameras through it.
    /// </summary>
    private Camera currentCamera;

    public Camera freedomPerspectiveCamera;
    public Camera lookOnCamera;
    public Camera secondCamera;
    public Camera autoCamera;

    public Camera HUDCamera;
    public LookOnCameraController lookOnController;

    public FreedomCameraController freedomCameraController;
    /// <summary>
    /// This flag and the next three are set by the CurrentCamera setter from the camera's
    /// GameObject name; a camera with any other name leaves all four as they were.
    /// </summary>
    public bool inFreedomPerspective;

    public bool inMainCameraPerspective;

    public bool inAutoCameraPerspective;

    public bool isLoolCameraPerspective;

    public bool isCock;

    public bool isShakingCamera;

    /// <summary>
    /// Local position saved when a shake starts, so CompleteShakeCamera can return the camera there
    /// exactly.
    /// </summary>
    Vector3 preLocalPosition;

    bool gameQuit;

	// Use this for initialization
	void Awake () {
        // Release removes this listener, so the two calls must stay paired.
        Messenger.AddListener("PlayerDestroy", PlayerDestroy);
	}

    public Camera CurrentCamera
    {
        get
        {
            return currentCamera;
        }
        set
        {
            // The outgoing camera is disabled and loses its post effect before the new one is
            // assigned, so only the new camera is left rendering.
            if (currentCamera)
            {
                currentCamera.enabled = false;
                ApplyAndSetQuality(currentCamera.transform, false);
            }

            currentCamera = value;

            if (currentCamera)
            {
                // Cameras are matched by name; the look-on controller's Target is cleared for
                // every perspective except LookOnCamera.
                if(currentCamera.name == "Main Camera")
                {
                    inMainCameraPerspective = true;
                    inFreedomPerspective = false;
                    inAutoCameraPerspective = false;
                    isLoolCameraPerspective = false;
                    lookOnController.Target = null;
                }
                else if (currentCamera.name == "FreedomPerspectiveCamera")
                {
                    inMainCameraPerspective = false;
                    inFreedomPerspective = true;
                    inAutoCameraPerspective = false;
                    isLoolCameraPerspective = false;
                    lookOnController.Target = null;
                }
                else if (currentCamera.name == "AutoCamera")
                {
                    inAutoCameraPerspective = true;
                    inMainCameraPerspective = false;
                    inFreedomPerspective = false;
                    isLoolCameraPerspective = false;
                    lookOnController.Target = null;
                }
                else if(currentCamera.name == "LookOnCamera")
                {
                    isLoolCameraPerspective = true;
                    inAutoCameraPerspective = false;
                    inMainCameraPerspective = false;
                    inFreedomPerspective = false;
                }
                currentCamera.enabled = true;
                ApplyAndSetQuality(currentCamera.transform, true);
            }
        }
    }

    void ApplyAndSetQuality(Transform transform , bool enable)
    {
        // Only Highest and High touch EF2PostEffect, and that camera must have the component; on
        // Medium and Low the effect is left as it is.
        switch(QualityManager.inst.currentQuality)
        {
            case Quality.Highest:
            case Quality.High:
                transform.GetComponent<EF2PostEffect>().enabled = enable;
                break;
            case Quality.Medium:
                break;
            case Quality.Low:
                break;
        }
    }

    public void SwitchToFreedomPerspective(Transform target)
    {
        // Does nothing if the freedom camera is already active; SwitchToMainPerspective likewise
        // does nothing unless it is.
        if (inFreedomPerspective)
        {
            return;
        }
        CurrentCamera = freedomPerspectiveCamera;
        freedomCameraController.Target = target;
        Messenger<bool>.Broadcast("InPerspectiveAction", true);

        //set the cameraController enemyTarget if GameManager.inst.Enemys.Count>0

        if(GameManager.inst.Enemys.Count > 0 && GameManager.inst.Enemys[0] != null)
        {
            // The first enemy, if it exists, becomes the second target that the freedom camera
            // looks at.
            freedomCameraController.enemyTarget = GameManager.inst.Enemys[0].transform ;
        }
        
    }

    public void SwitchToMainPerspective()
    {
        if (!inFreedomPerspective)
        {
            return;
        }

        Messenger<bool>.Broadcast("InPerspectiveAction", false);
        freedomCameraController.Target = null;
        // The main camera is looked up by name on every switch back.
        CurrentCamera = GameObject.Find("Main Camera").camera;
    }

    public void ShakeCamera()
    {
        // A new shake is ignored while one is running or while isCock is set.
        if (!isShakingCamera && !isCock)
        {
            preLocalPosition = currentCamera.transform.localPosition;
            // Tweens a value from 0 to 1 over 0.8 s, calling UpdateShakeValue each step and
            // CompleteShakeCamera at the end.
            iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.8f, "onupdate", "UpdateShakeValue", "onupdatetarget", gameObject, "oncomplete", "CompleteShakeCamera", "oncompletetarget", gameObject));
        }
    }

    void UpdateShakeValue(float newValue)
    {
        
        if (currentCamera)
        {
            // While timeScale is 0 nothing is moved, so a paused game does not shake.
            if (Time.timeScale != 0)
            {
                isShakingCamera = true;
                // The jitter range shrinks as the value rises: at 0.5 both x and y offsets fall
                // within ±1.5, at 1 within zero; z keeps its saved value.
                currentCamera.transform.localPosition = preLocalPosition + new Vector3(Random.Range(-3f * (1 - newValue), 3f * (1 - newValue)), Random.Range(-3f * (1 - newValue), 3f * (1 - newValue)), 0);
            }
        }
        else
        {
            isShakingCamera = false;
        }
    }

    void CompleteShakeCamera()
    {
        isShakingCamera = false;
        if (currentCamera)
        {
            currentCamera.transform.localPosition = preLocalPosition;
        }
    }

    public void LookOn(Transform target)
    {
        lookOnController.blockInput = false;
        lookOnController.Target = target;
      
    }

    public override void Release()
    {
        Messenger.RemoveListener("PlayerDestroy", PlayerDestroy);
    }

    void PlayerDestroy()
    {
        // Skipped during application quit or scene loading, when cameras may already be gone.
        if(gameQuit || Application.isLoadingLevel)
        {
            return;
        }

        if (inAutoCameraPerspective && currentCamera)
        {
            lookOnCamera.transform.position = currentCamera.transform.position;
            lookOnCamera.transform.rotation = currentCamera.transform.rotation;
            CurrentCamera = lookOnCamera;
            // The look-on camera starts from the auto camera's exact pose, and after 1.87 s
            // lookOnController.LookOn takes over.
            Invoke("LookOn_Internal", 1.87f);
        }
    }

    void LookOn_Internal()
    {
        lookOnController.LookOn();
    }

    void OnApplicationQuit()
    {
        gameQuit = true;
    }
}
