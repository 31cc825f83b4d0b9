/*
 * Drives three scripted manoeuvres of a flying player and the camera's response to each: a
 * horizontal roll of up to 720 degrees, an upward 180-degree pitch that ends facing back the way
 * it came, and a downward 70-degree pitch. initTransfomrAndScript must run first to cache
 * transforms and controllers from an ExecuteOrder. specialInit then prepares one manoeuvre, and
 * the caller runs the matching per-frame entry point: setHorizenSpecialRotate,
 * setVerticalRotateBySpecialUpward or setVerticalRotateBySpecialDownward. Each entry point runs a
 * player step and then a camera step, and both move through phases chosen by specialRotated, the
 * completion flags and two timers. Every manoeuvre finishes by clearing its state and calling
 * playerControl.setSpecialReset. Some SmoothDamp velocity fields, such as srcVelocity and
 * srcAngleVelocity, are shared between manoeuvres, so the reset methods zero them.
 */
using UnityEngine;

public class SpecialRotateMain : SpecialRotate
{
	/// <summary>
	/// x is the cap in degrees for the upward pitch and z is the cap for the horizontal roll, both
	/// compared with the running totals in specialRotated; y is not read anywhere here.
	/// </summary>
	public Vector3 specialMoveScale = new Vector3( 180, 0, 720 );			//限制旋转角度
	public Transform	thisTransform;
	private Transform	playerTempTF;
	private Transform	modelTF;
	private Transform	cameraOffsetTF;
	private PlayerControl5	playerControl;
	private FlyControl	flyControl;
	private ZoomCameraCombine	zoomCameraCombine;

	private bool isFirst = true;		//是否开始初始化

	/// <summary>
	/// SmoothDamp velocity shared by the horizontal model easing and the upward camera position
	/// easing; it is zeroed in setChangePlayerTempRotation, setCameraHorizonReset and
	/// setCameraVerticleReset.
	/// </summary>
	private Vector3	srcVelocity; 	// 当前速度 
	private Vector3 specialRotateVelocity = Vector3.zero; 	// 当前速度
	public  bool	isSpecialRotateAngleRun; 				//特殊旋转正在执行是开关
	private float	playerTempSpeedVelocity; 				//玩家特殊旋转正在执行速度控制

	public bool		isVerticleSpecialRotateAngleOver;		//垂直方向特殊旋转执行完成开关

	/// <summary>
	/// True means no upward recovery is pending: it is set false when the upward pitch passes its
	/// cap and true again once body and model are within 0.5 degrees of their targets.
	/// </summary>
	public bool		isAutoAdjustOver = true;				//恢复模型和角色关

	//垂直向上的计时变量
	private float	verticalRotateStartTime;				//垂直旋转开始时间
	/// <summary>
	/// Seconds after the upward pitch finishes during which forward speed is doubled.
	/// </summary>
	private float	verticalRotateStaticTime = 1;			//垂直旋转静止时间
	private float	verticalSpeedStartTime;					//垂直加速开始时间
	/// <summary>
	/// Seconds after the downward pitch finishes during which player control and camera recovery
	/// wait.
	/// </summary>
	private float	verticalSpeedStaticTime = 0.5f;			//垂直加速结束时间
	/// <summary>
	/// Turn rate in degrees per second given to Quaternion.RotateTowards; updateAutoAdjustTime
	/// eases it between 100 and 150.
	/// </summary>
	private float 	autoAdjustTime = 120;						//恢复模型和角色需要的速度
	private float autoAdjustTimeVelocity;			//保存的速度值
	private Vector3 autoAdjustVelocity = Vector3.zero; 				//自动调整模型速度
	private Vector3 cameraZoomVelocity = Vector3.zero;

	//水平时候的常量变量
	private	Vector3	playerOffset = new Vector3(45, 0, 40);	// 模型偏移
	/// <summary>
	/// Local position the model returns to after the roll; the reset fires once x and y are within
	/// 2 units, and z is not tested.
	/// </summary>
	private Vector3 cameraOffsetPositionOneDestPos = new Vector3(0, 0, 20);		//模型偏移

	public	float	positionOneNeedTime = 0.5f;			//清空视野计时

	public	bool	isCameraOffsetPositionOneOver = true;		//视野清空结束


	//垂直向上变量
	public		Vector3 balanceRotate = Vector3.zero; 		//平衡值
	private		bool	isSetVerticalPullCameraRotateResetOver;	//垂直拉升中摄像机旋转复位
	private 	bool 	cameraOffsetResetOver;							//垂直向上摄像机旋转复位
	private 	Vector3 playerMoveVector = Vector3.zero;
	private 	Vector3 lastPlayerPosition = Vector3.zero;
	private 	Vector3	srcAngleVelocity = Vector3.zero;
	private 	Vector3 cameraOffsetlocalEuler = Vector3.zero;
	private 	Vector3 cameraOffsetResetVelocity = Vector3.zero;
	/// <summary>
	/// Every later method dereferences the references cached here, so this must run first;
	/// flyControl comes from the player control and not from the ExecuteOrder.
	/// </summary>
	public override void initTransfomrAndScript(ExecuteOrder executeOrderPara)
	{
		executeOrder = executeOrderPara;
		this.thisTransform 	= executeOrder.thisTransform;
		this.playerTempTF 	= executeOrder.playerTempTF;
		this.modelTF 		= executeOrder.modelTF;
		this.cameraOffsetTF = executeOrder.cameraOffsetTF;
		this.playerControl 	= executeOrder.playerControl;
		this.flyControl 	= this.playerControl.flyControl;
		this.zoomCameraCombine = executeOrder.zoomCameraCombine;
	}

	//特殊旋转初始化
	//Initialization
	public override void specialInit ()
	{
		//如果当前是水平移动状态
		if (playerControl.isHorizonMove)
		{
			//设置临时左右滑动速度
			//Set temporary site-to-site sliding speed
			if(playerControl.isLeftMove)
			{
				// Starting sideways speed, negative for left moves; doPlayerHorizonRotate damps it
				// to zero over about 0.6 s, so the sideways drift only happens early in the roll.
				playerControl.leftSpeed = -300;
			}
			else
			{
				playerControl.leftSpeed = 300;
			}

			//设置玩家角色位置到交互位置模型位置上
			//Set the player's location to rotate the model on the position
			setChangePlayerTempRotation();

			//如果是垂直移动状态
		}else if(playerControl.isLeftMove)
		{
			// A 180-degree turn about local x reverses both forward and up. Adding 180 to Euler z,
			// which Unity applies innermost as a local roll, turns the up side back. The target is
			// therefore the starting heading reversed and upright.
			balanceRotate = (thisTransform.rotation * Quaternion.Euler(180,0,0)).eulerAngles + new Vector3(0, 0, 180);
			isVerticleSpecialRotateAngleOver = false;
			autoAdjustTime = 120;
			autoAdjustTimeVelocity = 0;

			// Detaching the camera stops it from pitching with the player;
			// setCameraOffsetEqualPlayer then moves it by the player's per-frame displacement,
			// which is why lastPlayerPosition is seeded here.
			cameraOffsetTF.parent = null;
			lastPlayerPosition = thisTransform.position;
		}
		else
		{
			isVerticleSpecialRotateAngleOver = false;
			cameraOffsetTF.parent = null;
			lastPlayerPosition = thisTransform.position;
		}
	}

	//水平方向特殊旋转
	public override void setHorizenSpecialRotate( )
	{
		doPlayerHorizon();
		doCameraHorizon();
	}

	//执行水平特殊旋转--玩家角色操作
	//Perform the player's role of horizontal level rotate special operation
	void doPlayerHorizon()
	{	
		doPlayerHorizonRotate();
		doPlayerHorizonPosition();
		// Moves sideways by leftSpeed and forward by playerSpeed in local space, scaled by frame
		// time; the vertical steps end with the same call.
		thisTransform.Translate(playerControl.leftSpeed * Time.deltaTime, 0, playerControl.playerSpeed * Time.deltaTime );
	}

	//水平旋转
	void doPlayerHorizonRotate()
	{
		Vector3 acceleration = playerControl.currentAcceleration;

		flyControl.setGravityMove(acceleration, true);
		// Until the roll total passes the 720 cap, the model is rolled on top of playerTempTF's
		// angles; after that, normal flight control drives the model.
		if(specialRotated.z <= specialMoveScale.z)
		{
			flyControl.setFighterLocal(playerTempTF, acceleration);
			playerControl.leftSpeed = Mathf.SmoothDamp(playerControl.leftSpeed, 0, ref playerTempSpeedVelocity, 0.6f);
			// The target is set 90 past the cap because SmoothDamp only approaches its target
			// without crossing it. With a target of exactly 720, the total would never exceed the
			// cap and this phase would never end.
			specialRotated.z = Mathf.SmoothDamp(specialRotated.z, specialMoveScale.z + 90, ref specialRotateVelocity.z, 1f);
			if(playerControl.isLeftMove)
			{
				// The roll sign follows the move direction: positive z for left moves and negative
				// for right.
				modelTF.localEulerAngles  = playerTempTF.localEulerAngles + new Vector3(0, 0, specialRotated.z);
			}else
			{
				modelTF.localEulerAngles  = playerTempTF.localEulerAngles - new Vector3(0, 0, specialRotated.z);
			}
		}else
		{
			flyControl.setFighterLocal(modelTF,acceleration);
		}
	}

	//水平位置
	void doPlayerHorizonPosition()
	{
		// Uses the same phase split as the rotation: the model slides sideways during the roll,
		// then eases back to centre.
		if(specialRotated.z <= specialMoveScale.z)
		{
			setPlayerHorizontalOffset();
		}else
		{
			setCameraOffsetPositionOne();
		}
	}

	//执行水平特殊旋转--相机操作
	//Perform the horizontal level rotate special operation-- camera operation 
	void doCameraHorizon( )
	{
		flyControl.DoGeneralFollow();
	}

	void setChangePlayerTempRotation()
	{
		isCameraOffsetPositionOneOver = false;
		srcVelocity = Vector3.zero;
		// Copying the model's world pose gives the roll a fixed base: modelTF's angles are rebuilt
		// each frame as playerTempTF's angles plus the accumulated roll.
		playerTempTF.rotation = modelTF.rotation;
		playerTempTF.position = modelTF.position;
	}

	//变换玩家角色的水平偏移
	//Transform player's role in the horizontal offset
	void setPlayerHorizontalOffset()
	{
		Vector3 sortPosition = Vector3.zero;
		if(playerControl.isLeftMove)
		{
			// Left moves slide the model to x = -45 and right moves to +45; z goes to 40 either
			// way, and y is left unchanged.
			sortPosition.x = -playerOffset.x;
		}else
		{
			sortPosition.x = playerOffset.x;
		}

		sortPosition.z = playerOffset.z;
		Vector3 localPosition = modelTF.localPosition;
		localPosition.x = Mathf.SmoothDamp(localPosition.x, sortPosition.x, ref srcVelocity.x, 0.6f);
		localPosition.z = Mathf.SmoothDamp(localPosition.z, sortPosition.z, ref srcVelocity.z, 0.6f);
		modelTF.localPosition = localPosition;
	}

	//变换相机的水平偏移
	void setCameraOffsetPositionOne()
	{
		float needTime = 0.38f;
		Vector3 localPosition = modelTF.localPosition;
		localPosition.x = Mathf.SmoothDamp(localPosition.x, cameraOffsetPositionOneDestPos.x, ref srcVelocity.x, needTime);
		localPosition.y = Mathf.SmoothDamp(localPosition.y, cameraOffsetPositionOneDestPos.y, ref srcVelocity.y, needTime);
		localPosition.z = Mathf.SmoothDamp(localPosition.z, cameraOffsetPositionOneDestPos.z, ref srcVelocity.z, needTime);

		modelTF.localPosition = localPosition;

		// Once x and y are within 2 units of the centre position, all horizontal state is reset
		// and the manoeuvre is handed back.
		if(Mathf.Abs (localPosition.x - cameraOffsetPositionOneDestPos.x) < 2 && Mathf.Abs (localPosition.y - cameraOffsetPositionOneDestPos.y) < 2 )
		{
			setHozirontalReset();
		}
	}

	void setHozirontalReset()
	{
		setCameraHorizonReset();
		setPlayerHorizonReset();
		playerControl.setSpecialReset();
	}

	void setCameraHorizonReset()
	{
		srcVelocity = Vector3.zero;
		// Returns the helper transform to its parent's origin and orientation, so the next
		// manoeuvre starts from a neutral base.
		playerTempTF.localPosition = new Vector3 (0, 0, 0);
		playerTempTF.localRotation = Quaternion.Euler(Vector3.zero);
	}

	void setPlayerHorizonReset()
	{
		specialRotated = Vector3.zero;
		specialRotateVelocity = Vector3.zero;
		
		isAutoAdjustOver = true;
		
		playerTempSpeedVelocity = 0;
	}

	void setVerticleReset()
	{
		setCameraVerticleReset();
		setPlayerVerticleReset();
		playerControl.setSpecialReset();
	}

	//复位相机角色
	void setCameraVerticleReset()
	{
		srcAngleVelocity = Vector3.zero;
		srcVelocity = Vector3.zero;
		cameraZoomVelocity = Vector3.zero;
	
		// Restores the zoom minimums; setCameraVerticleDownReset writes the same values.
		zoomCameraCombine.zoomForwardMin = -40;
		zoomCameraCombine.zoomUpMin =  -40;
	}

	//复位玩家角色
	void setPlayerVerticleReset()
	{
		specialRotated = Vector3.zero;
		specialRotateVelocity = Vector3.zero;

		isAutoAdjustOver = true;
	}

	public override void setVerticalRotateBySpecialUpward()
	{
		doPlayerVerticleUp();
		doCameraVerticleUp();
	}

	//执行垂直特殊旋转--玩家角色操作(上升)
	//Perform the player's role of vertical direction rotate special operation-- camera operation (rise)
	void doPlayerVerticleUp()
	{
		flyControl.setFighterPosition(modelTF, 0.5f);
		// Phase one pitches to the cap. Phase two is the one-second window that starts when the
		// cap is passed. Phase three finishes recovery, or resumes normal flight once the camera
		// is back under the player.
		if(specialRotated.x <= specialMoveScale.x)
		{
			// Trace: with specialRotated.x at 170, SmoothDamp returns 185; since 185 >= 180, xZero
			// = 180 - 170 = 10. The applied pitch totals exactly 180, while the stored total of
			// 185 ends the phase.
			float x = Mathf.SmoothDamp(specialRotated.x, specialMoveScale.x + 90, ref specialRotateVelocity.x, 0.6f);
			float xZero = 0;
			if(x >= specialMoveScale.x)
			{
				xZero = specialMoveScale.x - specialRotated.x;
			}else
			{
				xZero = x - specialRotated.x;
			}

			specialRotated.x = x;
			// Only this frame's increment is applied, negated about local x, so the accumulated
			// pitch matches specialRotated.x up to the cap.
			thisTransform.Rotate(-xZero, 0, 0, Space.Self);

			//向上移动完成
			//The move upwards to complete
			if(specialRotated.x > specialMoveScale.x)
			{
				//开启执行恢复操作开关
				isAutoAdjustOver = false;
				//垂直方向特殊旋转执行完成开关打开
				isVerticleSpecialRotateAngleOver = true;
				verticalRotateStartTime = Time.time;
			}
			//静止时间的延长
		}
		else if(isVerticalRotateStaticTime())
		{
			updateAutoAdjustTime();
			// During the window the player flies at twice the forward force while turning toward
			// balanceRotate.
			playerControl.playerSpeed =  playerControl.forwardForce * 2;
			if(!isAutoAdjustOver)
			{
				autoAdjustPlayer2(autoAdjustTime);
				autoAdjustModel(modelTF,0.3f);
			}
		}
		else
		{
			updateAutoAdjustTime();
			//上升过程中玩家角色的移动速度
			playerControl.playerSpeed =  playerControl.forwardForce;

			//延长一秒钟过后进行的操作
			if(!isAutoAdjustOver)
			{
				// The angle is measured before this frame's turn, so the finish test below uses
				// the error left by the previous frame.
				float angle = Quaternion.Angle(thisTransform.rotation, Quaternion.Euler(balanceRotate));
				autoAdjustModel(modelTF,0.3f);
				autoAdjustPlayer2(autoAdjustTime);
				// Both the model roll and the body must be within 0.5 degrees. Then both are
				// snapped exactly, which removes the small error left by the easing.
				if(Mathf.Abs (Mathf.DeltaAngle(modelTF.localEulerAngles.z, 0)) < 0.5 && angle < 0.5)
				{
					isAutoAdjustOver = true;
					modelTF.localRotation = Quaternion.identity;
					thisTransform.rotation = Quaternion.Euler(balanceRotate);
				}
			}else if(cameraOffsetTF.parent == thisTransform)
			{
				Vector3 acceleration = playerControl.currentAcceleration;
				flyControl.setGravityMove(acceleration, true);
				flyControl.setFighterLocal(modelTF, acceleration);
			}
		}

		thisTransform.Translate(playerControl.leftSpeed * Time.deltaTime, 0, playerControl.playerSpeed * Time.deltaTime );
	}

	void autoAdjustModel(Transform modelTF ,float needTime)
	{
		Vector3 localEulerAngles = modelTF.localEulerAngles;
		// SmoothDampAngle wraps, so a roll of 350 eases up through 360 instead of back through
		// 180.
		localEulerAngles.z = Mathf.SmoothDampAngle(localEulerAngles.z, 0, ref autoAdjustVelocity.z, needTime);
		modelTF.localRotation = Quaternion.Euler(localEulerAngles);		
	}

	//是否进行了垂直旋转的停止计时
	public bool isVerticalRotateStaticTime()
	{
		// verticalRotateStartTime starts at 0, so before the first upward finish this is true only
		// during the first second of play time.
		if(verticalRotateStartTime + verticalRotateStaticTime > Time.time)
		{
			return true;
		}return false;
	}

	void updateAutoAdjustTime()
	{
		float angle = Quaternion.Angle(thisTransform.rotation, Quaternion.Euler(balanceRotate));
		// The 80 is overwritten in every branch. For example, an angle of 45 gives 100 degrees per
		// second and an angle of 150 gives 150.
		float timeValue = 80;
		if(angle < 30)
		{
			timeValue = 120;
		}
		else if(angle < 60)
		{
			timeValue = 100;
		}
		else if(angle < 120)
		{
			timeValue = 120;
		}
		else
		{
			timeValue = 150;
		}
		// Eased over 0.2 s, so moving between angle bands changes the turn rate gradually.
		autoAdjustTime = Mathf.SmoothDamp(autoAdjustTime, timeValue,ref autoAdjustTimeVelocity, 0.2f);
	}

	void autoAdjustPlayer2(float needTime)
	{

		Quaternion currentRotate = thisTransform.rotation;

		Quaternion destRotation = Quaternion.Euler(balanceRotate);

		// The step is capped at needTime degrees per second, never overshooting: at 120 and 60
		// fps, at most 2 degrees per frame.
		thisTransform.rotation = Quaternion.RotateTowards(thisTransform.rotation, destRotation, Time.deltaTime * needTime);
	}

	//执行垂直特殊旋转--相机操作(上升)
	//Perform the player's role of vertical direction rotate special operation-- camera operation (rise)
	void doCameraVerticleUp()
	{
		setVerticalRotateUpward();
		setVerticalPositionUpward();
	}

	//垂直旋转
	void setVerticalRotateUpward()
	{
		if(!isVerticleSpecialRotateAngleOver)
		{

		}else
		{
			// The helper is held at the target rotation, so a camera parented to it eases into the
			// finished view.
			playerTempTF.rotation = Quaternion.Euler(new Vector3(balanceRotate.x, balanceRotate.y, balanceRotate.z));

			//如果视角恢复还没有结束
			if(!isAutoAdjustOver)
			{
				//挂载新建空节点
				if(cameraOffsetTF.parent == null)
				{
					// Setting Transform.parent keeps the world pose, so the camera does not jump;
					// the local easing that follows then brings it to the helper's orientation.
					cameraOffsetTF.parent = playerTempTF;
				}
				setVerticleCameraOffsetRotationOne();
			}
			//视角恢复结束
			else if(cameraOffsetTF.parent != thisTransform)
			{
				// Recovery is done: the camera goes back under the player, the fly control's
				// follow, offset and gravity values are reset using the camera's current pitch,
				// and the upward state is cleared.
				cameraOffsetTF.parent = thisTransform;
				playerTempTF.localEulerAngles = Vector3.zero;
				flyControl.setCameraFollowParaReset(new Vector3(cameraOffsetTF.localEulerAngles.x, 0, 0));
				flyControl.setCameraOffsetParaReset();
				flyControl.setGravityMoveParaReset();
				setVerticleReset();
				return;
			}

		}
	}

	void setVerticleCameraOffsetRotationOne()
	{
		float needTime = 0.4f;
		Vector3 localEulerAngles = cameraOffsetTF.localEulerAngles;
		Vector3 destEulerAngles = Vector3.zero;
		// Once the camera's yaw is within 5 degrees of zero, the easing time drops from 0.4 s to
		// 0.1 s to finish quickly.
		if(Mathf.Abs(Mathf.DeltaAngle(localEulerAngles.y , destEulerAngles.y)) < 5)
		{
			needTime = 0.1f;
		}

		localEulerAngles.x = Mathf.SmoothDampAngle(localEulerAngles.x , destEulerAngles.x, ref srcAngleVelocity.x, needTime);
		localEulerAngles.y = Mathf.SmoothDampAngle(localEulerAngles.y , destEulerAngles.y, ref srcAngleVelocity.y, needTime);
		localEulerAngles.z = Mathf.SmoothDampAngle(localEulerAngles.z , destEulerAngles.z, ref srcAngleVelocity.z, needTime);

		cameraOffsetTF.localEulerAngles = localEulerAngles;
	}

	//垂直位移
	void setVerticalPositionUpward()
	{
		//如果垂直特殊移动还没有结束
		if(!isVerticleSpecialRotateAngleOver)
		{
			setCameraOffsetEqualPlayer();
			setZoomCameraForward(-50, 0.6f);
			setZoomCameraRight(0, 1);
		}else if(!isAutoAdjustOver)
		{
			setVerticleCameraOffsetPositionOne();
			setZoomCameraForward(-50, 0.6f);
			setZoomCameraRight(0, 0.2f);
		}
		// Updated on every call, including phases that do not read it, so the next displacement
		// covers exactly one frame.
		lastPlayerPosition = thisTransform.position;
	}

	//设置视野位置和角色位置一样
	void setCameraOffsetEqualPlayer()
	{
		playerMoveVector = thisTransform.position - lastPlayerPosition;
		cameraOffsetTF.position += playerMoveVector;
	}




	void setVerticleCameraOffsetPositionOne()
	{
		float needTime = 0.3f;
		Vector3 localPosition = cameraOffsetTF.localPosition;
		// Target is one unit above the helper's origin.
		Vector3 destPosition = new Vector3(0, 1, 0);
		localPosition.x = Mathf.SmoothDamp(localPosition.x , destPosition.x, ref srcVelocity.x, needTime);
		localPosition.y = Mathf.SmoothDamp(localPosition.y , destPosition.y, ref srcVelocity.y, needTime);
		localPosition.z = Mathf.SmoothDamp(localPosition.z , destPosition.z, ref srcVelocity.z, needTime);
		
		cameraOffsetTF.localPosition = localPosition;
	}

	#region DOWNWARD
	//执行垂直特殊旋转--玩家角色操作(下降)
	//Perform the player's role of vertical direction rotate special operation-- camera operation (decline)
	public override void setVerticalRotateBySpecialDownward()
	{
		doPlayerVerticleDown();
		doCameraVerticlDown();
	}

	//执行垂直特殊旋转--玩家角色操作(下降)
	//Perform the player's role of vertical direction rotate special operation-- camera operation (decline)
	void doPlayerVerticleDown()
	{
		Vector3 acceleration = playerControl.currentAcceleration;
		flyControl.setFighterPosition(modelTF, 0.5f);
		// The downward pitch is capped at 70 but aims for 90, so SmoothDamp carries the total past
		// the cap.
		if(specialRotated.x <= 70)
		{
			float x = Mathf.SmoothDamp(specialRotated.x, 90, ref specialRotateVelocity.x, 0.5f);
			float xZero = 0;
			if(x >= 70)
			{
				// Trace: a total of 65 stepping to 72 gives xZero = 70 - 65 = 5, so the applied
				// pitch stops at exactly 70.
				xZero = 70 - specialRotated.x;
			}else
			{
				xZero = x - specialRotated.x;
			}
			specialRotated.x = x;
			thisTransform.Rotate(-xZero, 0, 0, Space.Self);
			
			//向下移动完成
			if(specialRotated.x > 70)
			{
				// Starts the 0.5-second hold checked by isVerticalSpeedStaticTime.
				verticalSpeedStartTime = Time.time;
				
				isVerticleSpecialRotateAngleOver = true;
			}

		}else
		{
			if(isVerticalSpeedStaticTime())
			{
				
			}else
			{
				// Flight control takes the model back only after the camera's rotation reset has
				// finished.
				if(isSetVerticalPullCameraRotateResetOver)
				{
					flyControl.setFighterLocal(modelTF, acceleration);
				}
			}
			
		}
			thisTransform.Translate(playerControl.leftSpeed * Time.deltaTime, 0, playerControl.playerSpeed * Time.deltaTime );

	}

	//向下时候的加速时停
	public bool isVerticalSpeedStaticTime()
	{
		if(verticalSpeedStartTime + verticalSpeedStaticTime > Time.time)
		{
			return true;
		}return false;
	}

	//执行垂直特殊旋转--相机操作(下降)
	//Perform the player's role of vertical direction rotate special operation-- camera operation (decline)
	void doCameraVerticlDown()
	{
		setVerticalPullRotationUpward();
		setVerticalPullPositionUpward();
	}


	//下降时候的旋转复位
	void setVerticalPullRotationUpward()
	{
		//如果垂直特殊移动还没有结束
		if(!isVerticleSpecialRotateAngleOver)
		{

		}else
		{
			//加速时停期间不执行
			if(isVerticalSpeedStaticTime())
			{

			}
			//视角恢复还没有结束
			else if(!cameraOffsetResetOver || !isSetVerticalPullCameraRotateResetOver)
			{
				// Runs every frame until both the camera rotation reset and the camera position
				// reset report done.
				setVerticalPullPlayerRotateReset(0.5f);
			}

		}
	}



	void setVerticalPullPlayerRotateReset(float needTime)
	{
		//如果摄像机的父亲不是玩家角色则返回
		if(cameraOffsetTF.parent != thisTransform)
		{
			return;
		}
		Vector3 destAngle = Vector3.zero;
		// When all three angles are close to zero, the easing time tightens to 0.2 s.
		if(Mathf.Abs(Mathf.DeltaAngle(cameraOffsetlocalEuler.x, destAngle.x)) < 5 && 
		   Mathf.Abs(Mathf.DeltaAngle(cameraOffsetlocalEuler.y, destAngle.y)) < 5 && 
		   Mathf.Abs(Mathf.DeltaAngle(cameraOffsetlocalEuler.z, destAngle.z)) < 2)
		{
			needTime = 0.2f;
		}

		// Eases the cached cameraOffsetlocalEuler, captured when the camera was reparented, and
		// writes it back instead of reading localEulerAngles each frame.
		cameraOffsetlocalEuler.x = Mathf.SmoothDampAngle(cameraOffsetlocalEuler.x, destAngle.x, ref srcAngleVelocity.x, needTime);
		cameraOffsetlocalEuler.y = Mathf.SmoothDampAngle(cameraOffsetlocalEuler.y, destAngle.y, ref srcAngleVelocity.y, needTime);
		cameraOffsetlocalEuler.z = Mathf.SmoothDampAngle(cameraOffsetlocalEuler.z, destAngle.z, ref srcAngleVelocity.z, needTime);

		cameraOffsetTF.localEulerAngles = cameraOffsetlocalEuler;

		//判断摄像机旋转是否恢复过了，如果是恢复过了则执行相应的操作
		if(Mathf.Abs(Mathf.DeltaAngle(cameraOffsetlocalEuler.x, destAngle.x)) < 0.5f && Mathf.Abs(Mathf.DeltaAngle(cameraOffsetlocalEuler.z, destAngle.z)) < 0.5f)
		{
			isSetVerticalPullCameraRotateResetOver = true;
			srcAngleVelocity = Vector3.zero;

			flyControl.setCameraFollowParaReset(Vector3.zero);
		}
	}

	void setVerticalPullPositionUpward()
	{
		//如果垂直特殊移动还没有结束
		if(!isVerticleSpecialRotateAngleOver)
		{
			// The phase order is: during the pitch, during the hold, the reset phase, then the
			// final reset that hands control back.
			setZoomCameraUp(-40, 1);
			setZoomCameraForward(-20, 1);
			setVerticlePullCameraRelativePosition();
			lastPlayerPosition = thisTransform.position;
		}else if(isVerticalSpeedStaticTime())
		{
			setZoomCameraUp(-40, 1);
			setVerticlePullCameraRelativePosition();
			lastPlayerPosition = thisTransform.position;
		}else if(!cameraOffsetResetOver || !isSetVerticalPullCameraRotateResetOver)
		{
			setCameraOffsetReset(0.4f);
			setZoomCameraUp(0, 0.2f);
			setZoomCameraForward(0, 0.5f);
		}else
		{
			setVerticlePullReset();
		}
		
	}

	void setVerticlePullCameraRelativePosition()
	{
		Vector3 lastPlayerMoveVector = thisTransform.position - lastPlayerPosition;
		// Trace: if the player moved 5 units this frame at 60 fps, the camera moves 5 units minus
		// about 0.17 along forward, so it drops back 10 units per second relative to the player.
		cameraOffsetTF.position += lastPlayerMoveVector - thisTransform.forward.normalized * Time.deltaTime * 10;
	}


	void setCameraOffsetReset(float needTime)
	{
		if(cameraOffsetTF.parent != thisTransform)
		{
			// On the first call the camera is reparented with its world pose kept. It then gets
			// one more follow step, its local angles are cached, the velocities are cleared, and
			// the method returns so easing starts next frame.
			cameraOffsetTF.parent = thisTransform;
			//记录与玩家的相对位置
			setVerticlePullCameraRelativePosition();
			//记录相对玩家的旋转
			cameraOffsetlocalEuler = cameraOffsetTF.localEulerAngles;
			//清空用于视角复位的两种速度
			srcAngleVelocity = Vector3.zero;
			cameraOffsetResetVelocity = Vector3.zero;
			return;
		}

		//摄像自动归正到了玩家中心点，y偏移1米
		Vector3 balance = new Vector3(0, 1, 0);
		Vector3 localPosition = cameraOffsetTF.localPosition;

		// Once every axis is within 1 unit of the player's origin, the easing time tightens to 0.1
		// s.
		if(Mathf.Abs(localPosition.x) < 1 &&
		   Mathf.Abs(localPosition.y) < 1 && 
		   Mathf.Abs(localPosition.z) < 1)
		{
			needTime = 0.1f;
		}
		localPosition.x = Mathf.SmoothDampAngle(localPosition.x , balance.x, ref cameraOffsetResetVelocity.x, needTime);
		localPosition.y = Mathf.SmoothDampAngle(localPosition.y , balance.y, ref cameraOffsetResetVelocity.y, needTime);
		localPosition.z = Mathf.SmoothDampAngle(localPosition.z , balance.z, ref cameraOffsetResetVelocity.z, needTime);
		cameraOffsetTF.localPosition = localPosition;

		// Done only when the position is within 0.1 of (0, 1, 0) on every axis.
		if(Mathf.Abs(localPosition.x) < 0.1f &&
		   Mathf.Abs(localPosition.y - balance.y) < 0.1f && 
		   Mathf.Abs(localPosition.z) < 0.1f)
		{
			cameraOffsetResetOver = true;
		}

	}

	void setVerticlePullReset()
	{
		setCameraVerticleDownReset();
		setPlayerVerticleDownReset();
		playerControl.setSpecialReset();
	}

	void setCameraVerticleDownReset()
	{
		//每次复位时进行相应的复位动作
		isSetVerticalPullCameraRotateResetOver = false;
		cameraOffsetResetOver = false;

		zoomCameraCombine.zoomForwardMin = -40;
		zoomCameraCombine.zoomUpMin =  -40;
	}

	void setPlayerVerticleDownReset()
	{
		specialRotated = Vector3.zero;
		specialRotateVelocity = Vector3.zero;
	}

	//垂直向下时候的相机上方向位移
	void setZoomCameraUp(float zoomDest, float needTime)
	{
		// Each zoom helper uses its own component of cameraZoomVelocity: y for up, x for right and
		// z for forward.
		zoomCameraCombine.currentZoomUp = Mathf.SmoothDamp(zoomCameraCombine.currentZoomUp, zoomDest, ref cameraZoomVelocity.y, needTime);
	}

	#endregion DOWNWARD

	//右视野
	public void setZoomCameraRight(float targetZoomRight, float needTime)
	{
		// Only the right zoom target is clamped to the zoom range; the up and forward targets are
		// used as given.
		targetZoomRight = Mathf.Clamp(targetZoomRight, zoomCameraCombine.zoomRightMin, zoomCameraCombine.zoomRightMax);
		zoomCameraCombine.currentZoomRight = Mathf.SmoothDamp(zoomCameraCombine.currentZoomRight, targetZoomRight, ref cameraZoomVelocity.x, needTime);
	}

	//后视野
	public void setZoomCameraForward(float targetZoomForward, float needTime)
	{
		zoomCameraCombine.currentZoomForward = Mathf.SmoothDamp(zoomCameraCombine.currentZoomForward, targetZoomForward, ref cameraZoomVelocity.z, needTime);
	}

}
