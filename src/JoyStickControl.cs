/*
 * Turns one touch on the left-side stick into a two-axis control value for the aircraft. A Began
 * touch inside the back stick's circle claims the stick by finger ID. Later Moved or Stationary
 * events from that finger move the front knob, capped at 80 pixels, and write the scaled offset to
 * the static returnJoyPos. UpdateOfJoyStickControl runs this touch handling each frame, then maps
 * returnJoyPos through a curve into currentAcceleration; lifting the finger, or having no touches,
 * recentres the knobs and zeroes the output.
 */
using UnityEngine;

/// <summary>
/// 左半屏控制飞机的水平转向和垂直转向
/// </summary>
public class JoyStickControl : MonoBehaviour {
	
	#region 数值

	/// <summary>
	/// Maximum knob travel in screen pixels, and also the divisor that scales offsets into
	/// returnJoyPos.
	/// </summary>
	private static float maxOffsetDistance = 80f;
	
	/// <summary>
	/// Squared limit, compared with sqrMagnitude in MoveJoystick so no square root is needed.
	/// </summary>
	private float maxOffsetDistancePow = Mathf.Pow(maxOffsetDistance, 2f);
	public Transform thisTransform;
	public Transform frontStickTF;
	public Transform backStickTF;
	public Camera HUDCamera;
	
	private Vector2 orgCenterPos;
	
	/// <summary>
	/// Origin for every offset; it is set to initPos rather than the touch point, so offsets are
	/// measured from the stick's fixed centre.
	/// </summary>
	private Vector2 beginTouchPos;
	
	//当前手指ID
	private float fingerId = -2f;
	
	public Vector3 lastMovedPos;
	
	/// <summary>
	/// Static, so all instances share one output; the larger component reaches 1 at full travel.
	/// </summary>
	public static Vector2 returnJoyPos;
	
	private float backStickTFWidth;
	
	#endregion
	
	private Vector2 maxOffset = new Vector2(maxOffsetDistance,maxOffsetDistance);

	public static float offsetAcceleratorZeroRange = 0.1f;

	public static float offsetAcceleratorHorizonZeroRange = 0.15f;

	#region 变量

	private Vector2 screenModule = new Vector2(1f/Screen.width,1f/Screen.height);
	
	private Vector2 widthTouchArea = new Vector2(0f,0.3f);
	
	private Vector2 heightTouchArea = new Vector2(0.1f,0.9f);
	
	public Vector3 currentAcceleration = Vector3.zero;

	#endregion
	private Vector2 initPos = new Vector2(0.15f, 0.4f);

	void Awake()
	{
		thisTransform = this.transform;
	}
	
	// Use this for initialization
	void Start () {
		screenModule = new Vector2(1f/Screen.width,1f/Screen.height);
		// The scene needs an object named HUDCamera, because every screen/world conversion below
		// goes through it.
		HUDCamera = GameObject.Find("HUDCamera").camera;
		// Must come after the camera lookup; this also sets orgCenterPos, the point the knobs
		// return to on reset.
		initPos = GetPosWorldToScreen(frontStickTF.position);
		frontStickTF.renderer.enabled = true;
		backStickTF.renderer.enabled = true;
		backStickTFWidth = backStickTF.GetComponent<UIButton>().width;

		Vector3 screenPos = HUDCamera.WorldToScreenPoint(frontStickTF.position);

		orgCenterPos = initPos;
		// The knobs stay hidden until a touch claims the stick in InitJoystick.
		frontStickTF.renderer.enabled = false;
		backStickTF.renderer.enabled = false;
	}

	public void UpdateOfJoyStickControl()
	{
		// Touches are handled first so the curves below use this frame's returnJoyPos.
		TouchControl();

		// 控制手机并不是左悬停右俯冲。更接近于飞机类。但距离大更新快则移动更小也是reasonable的。
		float offsetAccelerator = getOffsetAccelerator2(returnJoyPos);
		float offsetAcceleratorHorizon = getOffsetAcceleratorHorizon(returnJoyPos);
		currentAcceleration = new Vector3(offsetAccelerator, offsetAcceleratorHorizon, 0);

		// When Invert_y is 1, the vertical-stick term is negated.
		if (UserProfile.inst.Invert_y == 1) {

			currentAcceleration.x = -currentAcceleration.x;
			
		}
	}
	
	/// <summary>
	/// Negates y, divides by 2.5 and applies an odd quadratic, so small offsets give almost
	/// nothing; y = -1 gives 0.4, then 3.33*0.16 - 0.33*0.4 ≈ 0.40, clamped to 0.4, while y = -0.25
	/// gives about 0.0003.
	/// </summary>
	public float getOffsetAccelerator2(Vector2 returnJoyPos) {
		float result = -returnJoyPos.y;
		result /= 2.5f;
		if (result > 0)
		{
			result = 3.33f * Mathf.Pow(result,2f) - 0.33f * result;
		}
		else
		{
			// The mirrored branch keeps the curve odd: y = 0.25 gives about -0.0003.
			result = -3.33f * Mathf.Pow(result,2f) - 0.33f * result;
		}
		result = Mathf.Clamp(result, -0.4f, 0.4f);
		return result;
	}

	/// <summary>
	/// Same curve on the horizontal axis without negation; the Vector2 argument converts implicitly
	/// to Vector3.
	/// </summary>
	public float getOffsetAcceleratorHorizon(Vector3 returnJoyPos) {
		float result = returnJoyPos.x;
		result /= 2.5f;
		if (result > 0)
		{
			result = 3.33f * Mathf.Pow(result,2f) - 0.33f * result;
		}
		else
		{
			result = -3.33f * Mathf.Pow(result,2f) - 0.33f * result;
		}
		result = Mathf.Clamp(result, -0.4f, 0.4f);
		return result;
	}
	
	/// <summary>
	/// Controls the of joyStick.
	/// </summary>
	private void TouchControl()
	{
		
		int touchCount = Input.touchCount;
		
		// Having no touches at all releases the stick even if no Ended event arrived.
		if(touchCount == 0)
		{
			//every touch is over
			ResetJoystick();
			return;
		}
		
		foreach(Touch touch in Input.touches)
		{
			
			// A value of -2 means no finger owns the stick.
			if(fingerId == -2f)
			{
				//First time inti
				if(InTouchArea(touch.position) && touch.phase == TouchPhase.Began) {

					beginTouchPos = initPos;
					fingerId = touch.fingerId;
					InitJoystick(beginTouchPos);
				}
			}
			else if(fingerId == touch.fingerId)
			{
				//Only the specify touch will be passed to the below logic

				if(touch.phase == TouchPhase.Moved ||touch.phase == TouchPhase.Stationary)
				{
					MoveJoystick(touch);
				}
				
				if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled){
					ResetJoystick();
				}
			}
		}
	}

	/// <summary>
	/// True when the touch lies within half of backStickTFWidth of the back stick's screen centre.
	/// </summary>
	private bool InTouchArea(Vector2 touchPos)
	{
		Vector2 centerPos = GetPosWorldToScreen(backStickTF.position);
		float distance = Vector2.Distance(centerPos,touchPos);
		if (distance > backStickTFWidth * 0.5f) {

			return false;
		}
		return true;
		
	}
	
	/// <summary>
	/// Inits the touchstick.
	/// </summary>
	private void InitJoystick(Vector2 beginPos)
	{
		
		Vector3 newPos = GetPosScreenToWorld(beginPos);
		frontStickTF.position = newPos;
		backStickTF.position = newPos + new Vector3(0,0,1);
		returnJoyPos = new Vector2(0,0);
		
		lastMovedPos = frontStickTF.position;
		frontStickTF.renderer.enabled = true;
		backStickTF.renderer.enabled = true;
	}
	
	/// <summary>
	/// Moves the joystick.
	/// </summary>
	private void MoveJoystick(Touch touch)
	{
		Vector2 curentTouchPos = touch.position;
		Vector2 direction = curentTouchPos - beginTouchPos;
		Vector2 touchDirection = direction.normalized;
		float power = 0f;
		// power is 1 over the larger normalized component, which stretches circular travel into a
		// square: at 45 degrees both components are 0.707, so power is 1.414.
		if(Mathf.Abs(touchDirection.x) > Mathf.Abs(touchDirection.y))
		{
			power = Vector2.Distance(touchDirection,Vector2.zero) / Mathf.Abs(touchDirection.x);
		}
		else
		{
			power = Vector2.Distance(touchDirection,Vector2.zero) / Mathf.Abs(touchDirection.y);
		}
		
		// Past 80 pixels the point is pulled back onto the circle along the same direction; a
		// 120-pixel drag to the right becomes 80 pixels.
		if((curentTouchPos-beginTouchPos).sqrMagnitude > maxOffsetDistancePow)
		{
			curentTouchPos = direction.normalized * maxOffsetDistance + beginTouchPos;
		}
		
		frontStickTF.position = GetPosScreenToWorld(curentTouchPos);
		
		GetJoyPos(curentTouchPos,power);

	}
	
	/// <summary>
	/// Resets the joystick.
	/// </summary>
	private void ResetJoystick()
	{
		frontStickTF.position = GetPosScreenToWorld(orgCenterPos);
		backStickTF.position = frontStickTF.position + new Vector3(0,0,1);
		returnJoyPos = new Vector2(0,0);
		
		// Frees the stick for the next Began touch.
		fingerId = -2f;
	}
	
	/// <summary>
	/// Gets the position of the joy.
	/// </summary>
	/// <param name='touchpos'>
	/// Touchpos.
	/// </param>
	public void GetJoyPos(Vector2 touchpos)
	{
		
		returnJoyPos = new Vector2(0,0);
		
		Vector2 realDirection = Vector2.zero;
		
		realDirection = new Vector2(touchpos.x - beginTouchPos.x,touchpos.y - beginTouchPos.y);

		returnJoyPos.x = realDirection.x / maxOffsetDistance;
		returnJoyPos.y = realDirection.y / maxOffsetDistance;
		
	}
	
	/// <summary>
	/// Gets the position of the joy.
	/// </summary>
	/// <param name='touchpos'>
	/// Touchpos.
	/// </param>
	public void GetJoyPos(Vector2 touchpos,float power)
	{
		
		returnJoyPos = new Vector2(0,0);
		
		Vector2 realDirection = Vector2.zero;
		
		realDirection = new Vector2(touchpos.x - beginTouchPos.x,touchpos.y - beginTouchPos.y);

		// A full 80-pixel drag at 45 degrees gives 56.6 / 80 = 0.707 per axis, times 1.414, which
		// is 1 for each.
		returnJoyPos.x = realDirection.x / maxOffsetDistance * power;
		returnJoyPos.y = realDirection.y / maxOffsetDistance * power;
		
	}
	
	/// <summary>
	/// Gets the position of the screen to world.
	/// </summary>
	/// <param name='vec2'>
	/// Vec2.
	/// </param>
	private Vector3 GetPosScreenToWorld(Vector2 vec2)
	{
		// A fixed depth of 100 units in front of HUDCamera keeps both knobs on one plane.
		Vector3 result = new Vector3(vec2.x,vec2.y,100f);
		return HUDCamera.ScreenToWorldPoint(result);
	}
	
	private Vector2 GetPosWorldToScreen(Vector3 pos)
	{
		Vector3 result = HUDCamera.WorldToScreenPoint(pos);
		Vector2 result2 = new Vector2(result.x,result.y);
		return result2;
	}
}
