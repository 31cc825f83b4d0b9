/*
 * Runs the loading screen. Awake picks a random background texture when the background asset is
 * present. Start brings in the mask panel. The "ShowAccountSelectorPage" message shows or hides
 * the account selector and fades the mask sprite between 0.8 and 0 alpha.
 */
using UnityEngine;

public class MenuOfLoadingPage : MonoBehaviour
{
    public UIPanel maskPanel;
    public UIPanel accountSelectorPage;
    public SimpleSprite maskSprite;
    public SimpleSprite loadingBKG;

    void Awake()
    {
        // Integer Random.Range excludes its max, so this yields Loading_1 to Loading_5.
        string name = "Loading_" + Random.Range(1, 6);
        if (DownloadObbExample.inst.loadingBKGAsset != null)
        {
            this.loadingBKG.SetTexture(DownloadObbExample.inst.loadingBKGAsset.Load(name, typeof(Texture)) as Texture2D);
        }

        // Paired with the removal in OnDestroy, so a destroyed page is not left registered for the
        // message.
        Messenger<bool>.AddListener("ShowAccountSelectorPage", ShowAccountSelectorPage);
    }

    void Start()
    {
        maskPanel.BringIn();
    }

    void OnDestroy()
    {
        Messenger<bool>.RemoveListener("ShowAccountSelectorPage", ShowAccountSelectorPage);
    }

    public void ShowAccountSelectorPage(bool show)
    {
        if (show)
        {
            accountSelectorPage.BringIn();
            maskSprite.SetColor(new Color(1f, 1f, 1f, 0.8f));
        }
        else
        {
            accountSelectorPage.Dismiss();
            maskSprite.SetColor(new Color(1f, 1f, 1f, 0f));
        }
    }
}
