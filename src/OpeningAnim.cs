/*
 * Intro animations that move either the camera offset or the aircraft model along a preset path.
 * The create factory picks a subclass by name, and any name other than "one" or "two" gives the
 * third type. The caller fills in the transforms, localPositionArray and newValue, calls init to
 * set the start pose, then each frame passes progress to play and calls executeUpdate; both return
 * early while progress is below 0.1.
 */
using UnityEngine;


/// <summary>
/// 开机动画
/// </summary>
public abstract class OpeningAnim
{
	public string OpeningPath = "OpenningPath";
	
	public float time = 1f;
	
	public bool isOver = false;
	
	/// <summary>
	/// Progress read by executeUpdate; play takes its progress as a parameter instead, so this
	/// field must be set separately.
	/// </summary>
	public float newValue;
	
	public PlayerControl5 playerControl;
	
	public ExecuteOrder executeOrder;
	
	public SpecialMove specialMove;
	
	public Transform cameraOffsetTF;
	
	public Transform modelTF;
	
	public Transform playerTF;

	public Transform playerTempTF;
	
	/// <summary>
	/// Path points for iTween.PointOnPath, where progress 0 to 1 walks from the first point to the
	/// last.
	/// </summary>
	public Vector3[] localPositionArray;
	
	public abstract void play(float newValue);
	
	public abstract void init();

	public abstract void executeUpdate();
	
	//初始化通常动画
	public static OpeningAnim create(string animName)
	{
		OpeningAnim anim = null;
		if (animName == "one") {
			anim = new OpeningAnimOne();
		}
		else if (animName == "two") {
			anim = new OpeningAnimTwo();
		}
		else {
			anim = new OpeningAnimThree();
		}
		return anim;
	}
}

/// <summary>
/// 第一型动画
/// 暂定：  镜头旋转，目标向摄像机靠拢
/// </summary>
public class OpeningAnimOne : OpeningAnim
{
	private bool isAnimPositionOver = false;
	
	private bool isAnimAngleOver = false;
	
	public OpeningAnimOne()
	{
		OpeningPath = "OpenningPath/OpeningPathOne";
		time = 2f;
	}
	
	public override void play(float newValue)
	{
		if(newValue < 0.1f)
		{
			return ;
		}
		// This type moves the camera offset, not the model.
		cameraOffsetTF.localPosition = iTween.PointOnPath(localPositionArray,newValue);
		Vector3 y = getCameraOffsetRotation(newValue);
		
		cameraOffsetTF.localRotation = Quaternion.Euler(cameraOffsetTF.localEulerAngles.x, y.y, cameraOffsetTF.localEulerAngles.z);
	}
	
	public override void executeUpdate()
	{
		if(newValue < 0.1f)
		{
			return ;
		}
		playerControl.UpdateOfPlayerControl();
	}
	
	/// <summary>
	/// Yaw is 305 + 55*t: t = 0.1 gives 310.5, which matches init, so the turn starts without a
	/// jump, and t = 1 gives 360.
	/// </summary>
	private Vector3 getCameraOffsetRotation(float newValue)
	{
		float y = 55f * newValue;
		return new Vector3(0,305f + y,0);
	}
	
	public override void init()
	{
		cameraOffsetTF.localPosition = new Vector3(233.7f,1f,-238.2f);
	    cameraOffsetTF.localEulerAngles = new Vector3(0,310.5f,0);
	}
}

/// <summary>
/// 第三型动画
/// </summary>
public class OpeningAnimThree : OpeningAnim
{
	private bool isAnimPositionOver = false;
	private bool isAnimAngleOver = false;

	float rotateZ = 0f;
	float rotateZVelcoity = 0f;

	public OpeningAnimThree()
	{
		OpeningPath = "OpenningPath/OpeningPathThree";
		time = 2f;
	}

	public override void play(float newValue)
	{
		if(newValue < 0.1f)
		{
			return ;
		}

		modelTF.localPosition = iTween.PointOnPath(localPositionArray,newValue);
	}

	public override void init()
	{
		modelTF.localPosition = new Vector3(400.1f,0,55.8f);
		rotateZ = 0f;
		rotateZVelcoity = 0f;
	}

	public override void executeUpdate()
	{
		if(newValue < 0.1f)
		{
			return ;
		}
		playerControl.fighterPosOpen = false;
		playerControl.UpdateOfPlayerControl();
		
		// During the roll, flight control drives playerTempTF and the model copies its angles plus
		// the extra z roll; after the roll, flight control drives the model directly.
		if (rotateZ < 360f) {

			playerControl.flyControl.setFighterLocal(playerTempTF, playerControl.currentAcceleration);
			// SmoothDamp never quite reaches its target, so aiming at 390 lets rotateZ pass 360
			// and end the roll.
			rotateZ = Mathf.SmoothDamp(rotateZ, 390, ref rotateZVelcoity, 0.68f);
			this.modelTF.localEulerAngles = playerTempTF.localEulerAngles + new Vector3(0, 0, rotateZ);
		} else {

			playerControl.flyControl.setFighterLocal(modelTF, playerControl.currentAcceleration);
		}
		playerControl.flyControl.DoGeneralFollow();

	}
	
}

/// <summary>
/// 第二型动画
/// </summary>
public class OpeningAnimTwo : OpeningAnim
{
	
	private bool isAnimPositionOver = false;
	private bool isAnimAngleOver = false;
	
	public OpeningAnimTwo()
	{
		OpeningPath = "OpenningPath/OpeningPathTwo";
		time = 2f;
	}

	public override void play(float newValue)
	{
		if(newValue < 0.1f)
		{
			return ;
		}
		modelTF.localPosition = iTween.PointOnPath(localPositionArray,newValue);
	}
	

	public override void init()
	{
		modelTF.localPosition = new Vector3(-41.5f, 0, -8.8f);
	}
	
	public override void executeUpdate()
	{
		if(newValue < 0.1f)
		{
			return ;
		}
		
		playerControl.fighterPosOpen = false;
		
		playerControl.UpdateOfPlayerControl();
	}
	
}
