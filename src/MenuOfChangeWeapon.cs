/*
 * In-game widget that switches the current cannon or missile, depending on the weapon field. A
 * switch runs an iTween from 0 to 1 over changeTime seconds, ignoring time scale. Each frame,
 * UpdateValue tilts center and cross-fades mainSprite out and minorSprite in. CompleteAnim then
 * snaps the rotation back, shows the new weapon in mainSprite and broadcasts "ChangeCannon" or
 * "ChangeMissile". isAnimating is set when a switch starts and cleared at the very end of
 * CompleteAnim, so overlapping switch requests are ignored. The cannon variant also drives the
 * "G230" progress bar, whose value sets the background animation and the bar's opacity.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuOfChangeWeapon : MonoBehaviour
{
	public Transform center;
	
	public Transform main;
	public Transform minor;
	
	public PackedSprite mainSprite;
	public PackedSprite minorSprite;
	public PackedSprite progressBackSpr;
	
	
	/// <summary>
	/// Weapon being switched to; becomes currentName in CompleteAnim.
	/// </summary>
	private string animName;
	private string currentName;
	
	/// <summary>
	/// Length of one switch animation in seconds.
	/// </summary>
	public float changeTime=0.25f;
	
	public Forward forward;
	
	/// <summary>
	/// Reused colour structs; only their alpha changes during a cross-fade.
	/// </summary>
	private Color minorColor = new Color(1.0f,1.0f,1.0f,1.0f);
	private Color mainColor = new Color(1.0f,1.0f,1.0f,1.0f);
	
	public Weapon weapon;
	
	/// <summary>
	/// Keyed by GameObject name; Start adds only the bar named "G230".
	/// </summary>
	private Dictionary<string,UIProgressBar> cannonProgressBars = new Dictionary<string, UIProgressBar>();
	
	public PackedSprite cannonBKG;
	public SpriteText cannonName;
	public SpriteText missileName;
	
	/// <summary>
	/// Rotation captured when a switch starts; only its z component is rewritten per frame.
	/// </summary>
	private Vector3 eulerAngle;

	public bool isAnimating;
	
	/// <summary>
	/// Tilt in degrees at the end of a tween, signed by forward.
	/// </summary>
	private float targetAngle;

	void Awake () 
	{
		Messenger.AddListener("PlayerDestroy",PlayerDestroy);
	}
	
	void Start () 
	{
		if (weapon == Weapon.Cannon)
		{
			if (UserProfile.inst.gameInfo.gameMode == GameModes.Training)
			{
				currentName = UserProfile.inst.trainingCannon;
			}
			else
			{
				currentName = UserProfile.inst.CurrentCannon;
			}
			Messenger<string>.AddListener("PlayAnimCannon",PlayAnim);
			Messenger<float,string>.AddListener("UpdateCannonProgress",UpdateCannonProgress);
			Messenger<string>.AddListener("RemoveCannon",RemoveCannon);
			
			// Searching by the hierarchy path returns the object named G230, so its name supplies
			// the "G230" key used everywhere else.
			UIProgressBar progress1 = GameObject.Find("Cannon/G230").GetComponent<UIProgressBar>();
			
			cannonProgressBars.Add(progress1.name,progress1);
			
			cannonName.Text = DataManager.Cannons[currentName].cannonShowName;
			cannonProgressBars["G230"].Hide(false);
			
		}
		else if (weapon == Weapon.Missile)
		{
			if (UserProfile.inst.gameInfo.gameMode == GameModes.Training)
			{
				currentName = UserProfile.inst.trainingMissile;
			}
			else
			{
				currentName = UserProfile.inst.CurrentMissile;
			}
			Messenger<string>.AddListener("PlayAnimMissile",PlayAnim);
			missileName.Text = DataManager.Missiles[currentName].missileShowName;
		}
		
		// Sprite animations are named after the weapon with the suffix "_0".
		mainSprite.PlayAnim(currentName+"_0");

	}

	/// <summary>
	/// true fades the main sprite to 60% opacity, and on the object named CannonCenter sets
	/// ReticleControl.isPressed; false restores full opacity and clears the flag.
	/// </summary>
	public void PlayerActive(bool play)
	{
		if (play)
		{
			mainSprite.PlayAnim(currentName+"_0");
			mainSprite.SetColor(new Color(1,1,1,0.6f));
			if (gameObject.name =="CannonCenter")
			{
				ReticleControl.isPressed = true;
			}
			
		}
		else
		{
			mainSprite.PlayAnim(currentName+"_0");
			mainSprite.SetColor(new Color(1,1,1,1));
			if (gameObject.name =="CannonCenter")
			{
				ReticleControl.isPressed = false;
			}
		}
	}

	/// <summary>
	/// Switches straight to the given weapon with a 36 degree tilt. Unlike the cycling overload,
	/// its tween has no onstart, so StartChange is not called.
	/// </summary>
	public void PlayAnim(string name)
	{
		// Requests made during an animation are discarded, not queued.
		if (isAnimating==true)
		{
			return;
		}
		isAnimating = true;
		
		eulerAngle = center.eulerAngles;
		
		
		if (forward == Forward.Counterclockwise)
		{
			targetAngle = 36;
		}
		else
		{
			targetAngle = -36;
		}

		animName = name;
		iTween.ValueTo(gameObject,iTween.Hash("from",0,"to",1,"time",changeTime,"onupdate","UpdateValue","oncomplete","CompleteAnim","onupdatetarget",gameObject,"oncompletetarget",gameObject,"ignoretimescale",true));
	}
	
	public void PlayAnim()
	{
		if (isAnimating == true)
		{
			return;
		}
		
		// Selects the next entry in the owned or training list, wrapping around. With [A, B, C]
		// and current C (index 2 = Count-1), the result is A. A current weapon missing from the
		// list gives IndexOf -1, which becomes index 0.
		int index = 0;
		if (weapon == Weapon.Cannon)
		{
			if (UserProfile.inst.gameInfo.gameMode == GameModes.Training)
			{
				index = UserProfile.inst.trainingCannons.IndexOf(UserProfile.inst.trainingCannon);
				
				if (index < UserProfile.inst.trainingCannons.Count-1)
				{
					index += 1;
				}
				else
				{
					index = 0;
				}
				animName = UserProfile.inst.trainingCannons[index];
				
				
			}
			else
			{
				index = UserProfile.inst.OwnerCannons.IndexOf(UserProfile.inst.CurrentCannon);
				
				if (index < UserProfile.inst.OwnerCannons.Count-1)
				{
					index += 1;
				}
				else
				{
					index = 0;
				}
				animName = UserProfile.inst.OwnerCannons[index];
			}
		}
		else if (weapon == Weapon.Missile)
		{
			if (UserProfile.inst.gameInfo.gameMode == GameModes.Training)
			{
				index = UserProfile.inst.trainingMissiles.IndexOf(UserProfile.inst.trainingMissile);
				
				if (index < UserProfile.inst.trainingMissiles.Count-1)
				{
					index += 1;
				}
				else
				{
					index = 0;
				}
				
				animName = UserProfile.inst.trainingMissiles[index];
			}
			else
			{
				index = UserProfile.inst.OwnerMissiles.IndexOf(UserProfile.inst.CurrentMissile);
				
				if (index < UserProfile.inst.OwnerMissiles.Count-1)
				{
					index += 1;
				}
				else
				{
					index = 0;
				}
				
				animName = UserProfile.inst.OwnerMissiles[index];
			}
		}

		isAnimating = true;

		eulerAngle = center.eulerAngles;
		
		if (forward == Forward.Counterclockwise)
		{
			targetAngle = 9;
		}
		else
		{
			targetAngle = -9;
		}
		
		// onstart runs StartChange, so the next weapon is ready in minorSprite at zero alpha
		// before the first update.
		iTween.ValueTo(gameObject,iTween.Hash("from",0,"to",1,"time",changeTime,"onstart","StartChange","onstarttarget",gameObject,"onupdate","UpdateValue","oncomplete","CompleteAnim","onupdatetarget",gameObject,"oncompletetarget",gameObject,"ignoretimescale",true));
	}
	
	/// <summary>
	/// minorSprite starts fully transparent so the cross-fade begins from the old weapon alone.
	/// </summary>
	private void StartChange()
	{
		minorSprite.Hide(false);
		minorColor.a = 0;
		minorSprite.SetColor(minorColor);
		minorSprite.PlayAnim(animName+"_0");
	}
	
	/// <summary>
	/// Example: with targetAngle 9 and value 0.5, center is tilted 4.5 degrees and both sprites are
	/// at alpha 0.5.
	/// </summary>
	void UpdateValue(float value)
	{
		eulerAngle.z = targetAngle*value;
		center.localRotation = Quaternion.Euler(eulerAngle);
		
		minorColor.a = value;
		mainColor.a = 1-value;
		
		minorSprite.SetColor(minorColor);
		mainSprite.SetColor(mainColor);
	}

	/// <summary>
	/// The tilt is undone at once, and mainSprite takes over the new weapon at full alpha, so the
	/// swap looks seamless.
	/// </summary>
	void CompleteAnim()
	{
		eulerAngle.z = 0;
		
		minorColor.a = 0;
		mainColor.a = 1;
		
		minorSprite.SetColor(minorColor);
		mainSprite.SetColor(mainColor);

		currentName = animName;
		mainSprite.PlayAnim(currentName+"_0");
		
		center.localRotation = Quaternion.Euler(eulerAngle);
		minorSprite.Hide(true);

		if (weapon == Weapon.Cannon)
		{
			Messenger<string>.Broadcast("ChangeCannon",currentName);
			
			CannonChanged(currentName);
		}
		else if(weapon == Weapon.Missile)
		{
			Messenger<string>.Broadcast("ChangeMissile",currentName);
			
			MissileChanged(currentName);
		}
		// Cleared only after the broadcasts, so any PlayAnim they trigger is still ignored.
		isAnimating = false;
	}
	
	/// <summary>
	/// Uses the same rule as UpdateCannonProgress: a bar value of 1 or more shows "HotLimit",
	/// anything lower shows "Normal".
	/// </summary>
	void CannonChanged(string name)
	{
		cannonName.Text = DataManager.Cannons[name].cannonShowName;
		if (cannonProgressBars["G230"].Value >= 1)
		{
			cannonBKG.PlayAnim("HotLimit");
		}
		else
		{
			cannonBKG.PlayAnim("Normal");
		}
	}
	
	void MissileChanged(string name)
	{
		missileName.Text = DataManager.Missiles[name].missileShowName;
	}
	
	
	
	/// <summary>
	/// Only the G230 bar is updated, whatever name is passed. The value also sets opacity: 0.3
	/// makes the bar and its back sprite 30% opaque, and 0 hides them.
	/// </summary>
	void UpdateCannonProgress(float value, string name)
	{
		cannonProgressBars["G230"].Value = value;
		
		if (value >= 1)
		{
			this.cannonBKG.PlayAnim("HotLimit");
		}
		else
		{
			this.cannonBKG.PlayAnim("Normal");
		}
		
		cannonProgressBars["G230"].SetColor(new Color(1,1,1,value));
		progressBackSpr.SetColor(new Color(1,1,1,value));

	}
	
	void RemoveCannon(string cannonName)
	{
	}
	
	/// <summary>
	/// Removes the listeners Start added for this weapon kind, plus the PlayerDestroy listener
	/// added in Awake.
	/// </summary>
	void OnDestroy()
	{
		if (weapon == Weapon.Cannon)
		{
			Messenger<string>.RemoveListener("PlayAnimCannon",PlayAnim);
			Messenger<float,string>.RemoveListener("UpdateCannonProgress",UpdateCannonProgress);
			Messenger<string>.RemoveListener("RemoveCannon",RemoveCannon);
		}
		else if (weapon == Weapon.Missile)
		{
			Messenger<string>.RemoveListener("PlayAnimMissile",PlayAnim);
		}
		
		Messenger.RemoveListener("PlayerDestroy",PlayerDestroy);
	}
	
	/// <summary>
	/// Empties every cannon bar and returns the background to "Normal".
	/// </summary>
	void PlayerDestroy()
	{
		foreach(UIProgressBar bar in cannonProgressBars.Values)
		{
			bar.Value = 0;
		}

		// Unity's object bool check skips the reset when cannonBKG is unassigned or destroyed.
		if (cannonBKG)
		{
			cannonBKG.PlayAnim("Normal");
		}
	}
}
