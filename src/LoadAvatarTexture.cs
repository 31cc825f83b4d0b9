/*
 * Shows the current user's avatar by loading "Avatar/<name>" through LoadTexture and sizing the
 * sprite; it reloads on "UpdateAvatar" broadcasts when receiveMessenger is set.
 */
using UnityEngine;

public class LoadAvatarTexture : LoadTexture {
	
	public SimpleSprite sprite;
	public float width = 80;
	public float height = 80;

    public bool receiveMessenger = true;

	// Use this for initialization
	void Start () 
	{
		sprite = GetComponent<SimpleSprite>();
        // Must keep the same value until OnDestroy so that the add and remove calls pair up.
        if (receiveMessenger)
        {
            Messenger.AddListener("UpdateAvatar", UpdateAvatar);
        }
		UpdateAvatar();
	}

	void OnDestroy()
	{
        if (receiveMessenger)
        {
            Messenger.RemoveListener("UpdateAvatar", UpdateAvatar);
        }
	}

	void UpdateAvatar()
	{
		UpdateAvatar_Param(UserProfile.inst.CurrentAvatar);
	}

	void UpdateAvatar_Param(string avatarName)
	{
		if(sprite != null)
		{
			Load("Avatar/" + avatarName);
			// Sized to width × height, with 128 × 128 as the pixel dimensions.
			sprite.Setup(width, height, Vector2.zero, new Vector2(128,128));
		}
    }

	void HideAvatar(bool hide)
	{
		if(sprite != null)
		{
			sprite.Hide(hide);
		}
	}
}
