/*
 * Sets up a row of avatar slots from a list of names and shows which avatars are owned, buyable or
 * locked. Setting AvatarNames hides and disables each "unuse" slot. Every other slot plays its
 * avatar animation, is renamed to the avatar name and gets the tap delegate. Init then sets each
 * slot's lock or money icon from UserProfile and the DataManager unlock rules, and runs again on
 * every "UpdateAvatarState" message. AvatarNames must be set before Init, because Init matches
 * GameObject names to avatarNames by index.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AvatarSelectorItemManager : MonoBehaviour {
	
	public GameObject[] gameObjects;
	
	public UIButton[] buttons;
	public PackedSprite[] avatars;
	public PackedSprite[] lockIcons;
	public PackedSprite[] moneyIcons;
	public PackedSprite[] avatarFrames;
	/// <summary>
	/// Maps each slot's GameObject name to {showLockIcon, showMoneyIcon}. Init clears and refills
	/// it, so two slots with the same avatar name would make Add throw.
	/// </summary>
	private Dictionary<string,bool[]> flags = new Dictionary<string,bool[]>();
	public UIListItemContainer itemContainer;
	
	/// <summary>
	/// Scratch values that Init overwrites for each slot before storing them in flags.
	/// </summary>
	private bool showLockIcon;
	private bool showMoneyIcon;
	
	public string[] AvatarNames
	{
		get{return avatarNames;}
		set
		{
			avatarNames = value;
			// The loop is bounded by avatarNames, so every UI array needs at least that many
			// entries, with matching indexes.
			for (int i = 0; i < avatarNames.Length; i++)
			{
				if (avatarNames[i] == "unuse")
				{
					avatars[i].PlayAnim("hide");
					lockIcons[i].PlayAnim("hide");
					moneyIcons[i].PlayAnim("hide");
					avatarFrames[i].PlayAnim("hide");
					buttons[i].controlIsEnabled = false;
					// Renaming the GameObject to "unuse" is how Init and the tap handler later
					// recognise an empty slot.
					gameObjects[i].name = "unuse";
					continue;
				}
				
				avatars[i].PlayAnim(avatarNames[i]);
				
				gameObjects[i].name = avatarNames[i];
				buttons[i].AddInputDelegate(ButtonDelegate);
			}
		}
	}
	private string[] avatarNames;
	
	
	
	private void Awake() 
	{
		// The message's string argument is ignored and every slot is recomputed. The listener is
		// removed again in OnDestroy.
		Messenger<string>.AddListener("UpdateAvatarState",UpdateAvatarState);
	}
	
	void UpdateAvatarState(string avatarName)
	{
		Init();
	}
	
	public void Init()
	{
		flags.Clear();
		for (int i = 0; i < gameObjects.Length; i++)
		{
			if (gameObjects[i].name != "unuse")
			{
				// Owned avatars show neither icon.
				if (MonoSingleton<UserProfile>.inst.OwnerAvatars.Contains(avatarNames[i]))
				{
					showLockIcon = false;
					showMoneyIcon = false;
				}
				else
				{
					// Money always shows the price icon. Achievement and Level show it only once
					// unlocked, and the lock otherwise: for a level-5 avatar, user level 7 gives
					// the money icon and level 3 gives the lock.
					if (DataManager.Avatars[avatarNames[i]].requirements == UnLockRequirements.Money)
					{
						showLockIcon = false;
						showMoneyIcon = true;
					}
					else if (DataManager.Avatars[avatarNames[i]].requirements == UnLockRequirements.Achievement)
					{
						if (MonoSingleton<UserProfile>.inst.Achievements.Contains(DataManager.Avatars[avatarNames[i]].achievementName))
						{
							showLockIcon = false;
							showMoneyIcon = true;
						}
						else
						{
							showLockIcon = true;
							showMoneyIcon = false;
						}
					}
					else if (DataManager.Avatars[avatarNames[i]].requirements == UnLockRequirements.Level)
					{
						if (MonoSingleton<UserProfile>.inst.Level >= DataManager.Avatars[avatarNames[i]].level)
						{
							showLockIcon = false;
							showMoneyIcon = true;
						}
						else
						{
							showLockIcon = true;
							showMoneyIcon = false;
						}
					}
				}
				flags.Add(gameObjects[i].name, new bool[]{showLockIcon,showMoneyIcon});
				if (showLockIcon)
				{
					lockIcons[i].PlayAnim("show");
					moneyIcons[i].PlayAnim("hide");
				}
				else if (showMoneyIcon)
				{
					lockIcons[i].PlayAnim("hide");
					// A nonzero gold price selects the gold icon, otherwise silver.
					if (DataManager.Avatars[avatarNames[i]].price.gold != 0)
					{
						moneyIcons[i].PlayAnim("gold");
					}
					else
					{
						moneyIcons[i].PlayAnim("silver");
					}
				}
				else
				{
					lockIcons[i].PlayAnim("hide");
					moneyIcons[i].PlayAnim("hide");
				}
			}
		}
		// Rescans the list container so it picks up the renamed and re-animated children.
		itemContainer.ScanChildren();
	}
	
	private void OnDestroy()
	{
		
		for (int i = 0; i < buttons.Length; i++)
		{
			// Slots disabled as "unuse" never got the delegate in the AvatarNames setter, so only
			// enabled buttons are unhooked.
			if (buttons[i].controlIsEnabled)
			{
				buttons[i].RemoveInputDelegate(ButtonDelegate);
			}
		}
		Messenger<string>.RemoveListener("UpdateAvatarState",UpdateAvatarState);
	}
	
	void ButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// The tapped object's name is the avatar name assigned in the setter, which tells the
			// show panel which avatar to display.
			Messenger<string>.Broadcast("InitAvatarShowPanel",ptr.targetObj.name);
			MenuOfSecondPanelControl._instance.BringInAvatarShowPanel();
		}
	}
	
	
}
