/*
 * Keeps a tap-catching background behind the current suspended panel, tracking suspended panels in
 * a list used as a stack. BringIn places it behind a panel, blocks hangar input and disables the
 * leaderboard camera. Dismiss pops the current panel and moves the background behind the newest
 * remaining one, or parks it far away. Tapping the background broadcasts the current panel's name.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuOfTransparentBKGPage : MonoBehaviour
{
    private Transform myTransform;

    public UIButton transparentBKGButton;
    private GameObject currentSuspendedGameObject;

    public Transform UI;

    public HangarCamera hangarCamera;

    public Camera leaderBoardCamera;

    /// <summary>
    /// Panels in bring-in order; the last entry is the one the background sits behind.
    /// </summary>
    private readonly List<GameObject> gameObjects = new List<GameObject>(5);
    private Vector3 localPosition = Vector3.zero;

    private static MenuOfTransparentBKGPage _instance = null;

    public static MenuOfTransparentBKGPage inst
    {
        get
        {
            // Found on first access; logs a warning and returns null when the scene has none.
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(MenuOfTransparentBKGPage)) as MenuOfTransparentBKGPage;

                if (_instance == null)
                {
                    Debug.LogWarning("MenuOfTransparentBKGPage not exit in this scene");
                }
            }
            return _instance;
        }
    }

    void Awake()
    {
        myTransform = transform;
    }

    // Use this for initialization
    void Start()
    {
        transparentBKGButton.AddInputDelegate(BackButtonDelegate);
        hangarCamera = FindObjectOfType(typeof(HangarCamera)) as HangarCamera;
    }

    void OnDestroy()
    {
        transparentBKGButton.RemoveInputDelegate(BackButtonDelegate);
        _instance = null;
    }

    public void BringIn(GameObject obj)
    {
        if (hangarCamera)
        {
            hangarCamera.blockInput = true;
        }
        if (leaderBoardCamera)
        {
            leaderBoardCamera.enabled = false;
        }
        myTransform.parent = obj.transform.parent; //make it's sibling with obj
        // Ten units further on local z than the target, e.g. target z 5 gives 15; x and y stay
        // zero.
        localPosition.z = obj.transform.localPosition.z + 10f;
        myTransform.localPosition = localPosition;
        currentSuspendedGameObject = obj;
        Invoke("EnableScript", 0.6f);

        // A panel brought in again keeps its earlier place in the list instead of being
        // duplicated.
        if (!gameObjects.Contains(currentSuspendedGameObject))
        {
            gameObjects.Add(currentSuspendedGameObject);
        }
    }

    public void Dismiss()
    {
        gameObjects.Remove(currentSuspendedGameObject);
        currentSuspendedGameObject = null;
        if (gameObjects.Count > 0)
        {
            // Re-entering BringIn adds nothing, since this panel is already listed.
            BringIn(gameObjects[gameObjects.Count - 1]);
        }
        else
        {
            // With no panels left, the background is moved out of view rather than deactivated.
            myTransform.position = new Vector3(0, 0, 50000);
        }
    }

    void BackButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (!MenuUtil.CheckEventExec(ptr.targetObj.name))
            {
                return;
            }
            if (currentSuspendedGameObject != null)
            {
                Messenger<string>.Broadcast("DismissSuspendedPanel", currentSuspendedGameObject.name);
            }
        }
    }

    void EnableScript()
    {
        enabled = true;
    }
}
