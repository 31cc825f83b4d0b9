/*
 * Static helper that turns raw device accelerometer readings into a two-axis steering value
 * relative to a calibrated neutral tilt. OnUpdate runs the full chain through
 * getFighterAcceleration. The chain projects the reading onto axes built from neutralVector3,
 * applies a dead zone and clamp to each axis, and stores the result in currentAcceleration. The
 * setNeutralVector overloads recalibrate that tilt and the facing flag that the projection uses.
 */
using UnityEngine;

public class FlightAcceleration {
	public static float offsetAcceleratorZeroRange = 0.1f;
	public static float offsetAcceleratorHorizonZeroRange = 0.15f;
	public static Vector3 currentAcceleration = Vector3.zero;
	public static Vector3 internalLastAcceleration = Vector3.zero;	
	/// <summary>
	/// The calibrated neutral tilt; getAccelerator2 builds its projection axes from it.
	/// </summary>
	public static Vector3 neutralVector3 = new Vector3(-0.63f,0f,-0.92f);	
	
	static float staticAccToleranceXAxis01 = 0.06f ;
	static float staticAccToleranceYAxis01 = 0.06f ;
	static float staticAccToleranceXAxis02 = 0.06f ;
	static float staticAccToleranceYAxis02 = 0.06f;

	/// <summary>
	/// When false, both projected axes are negated, so steering keeps its sense whichever way the
	/// device faces.
	/// </summary>
	public static bool isRightDirection = true;
	
	public static void OnUpdate()
	{
		currentAcceleration = getFighterAcceleration();
		// The user profile's invert option flips the x component, which holds the vertical
		// steering.
		if (MonoSingleton<UserProfile>.inst.Invert_y == 1) {			
			currentAcceleration.x = -currentAcceleration.x;			
		}	
		internalLastAcceleration = currentAcceleration;
	}	
	
	public static Vector3 getFighterAcceleration()
	{		
		Vector3 acc = getAccelerator2();
		float accY = getOffsetAccelerator2(acc);
		float accX = getOffsetAcceleratorHorizon(acc);
		
		// Scales by 1.1 and limits the vertical output to ±0.4.
		accY = Mathf.Clamp(accY*1.1f,-0.4f,0.4f);
		// Tiny nonzero values are pushed to ±0.01. For example, 0.0003 times 100000 is 30, which
		// clamps to 0.01.
		if (Mathf.Abs(accY) < 0.01f && Mathf.Abs(accY) > 0.00001f) { //强制把一些抖动的位移扩大
			accY = Mathf.Clamp(accY * 100000, -0.01f, 0.01f);			
		}
		if (Mathf.Abs(accX) < 0.01f && Mathf.Abs(accX) > 0.0001f) { //强制把一些抖动的位移扩大
			accX = Mathf.Clamp(accX * 100, -0.01f, 0.01f);
		}		
		// The order is swapped here: x carries the vertical (projected y) value and y carries the
		// horizontal value.
		return new Vector3(accY,accX,0);				
	}	
	
	public static void setNeutralVector(Vector3 newNeutralVector3)
	{		
		neutralVector3 = newNeutralVector3;
		// The facing flag comes from the live accelerometer z at call time, not from the vector
		// passed in.
		if(Input.acceleration.z <0 )
		{
			isRightDirection = true;			
		}
		else
		{
			isRightDirection = false;					
		}
	}
	
	public static void setNeutralVector()
	{
		 neutralVector3 =  Input.acceleration;
		if(neutralVector3.z <0 )
		{
			isRightDirection = true;			
		}
		else
		{
			isRightDirection = false;				
		}
	}
		
	public static Vector3 getAccelerator2()
	{
		Vector3 currentAccValue = Input.acceleration;
		Vector3 accAdd = Vector3.zero;
	
		//——————————————找水平轴与垂直轴。。。。分解到X Y 轴上
		Vector3 x = new Vector3(1, 0 , 0);//原本的横坐标
		Vector3 z = neutralVector3;//原本的y;			
		// Builds an orthonormal pair from the neutral vector. v1 is perpendicular to the neutral
		// vector and world x, and x is then re-made perpendicular to both.
		Vector3 v1 = Vector3.Cross(z,x).normalized;//求出第二坐标轴
		x =  Vector3.Cross(v1,z).normalized; //规范化第一坐标轴	
		//——————————————找完了，下一部就是让原本的向量分解到
		accAdd.x = -Vector3.Dot(currentAccValue,x);			
		accAdd.y = -Vector3.Dot(currentAccValue,v1);

		// Together with the negations above, this leaves x = Dot(reading, v1) and y = Dot(reading,
		// x).
		float tempValue = accAdd.x;
		accAdd.x = -accAdd.y;
		accAdd.y = tempValue; 
		accAdd.y = - accAdd.y;
		
		if(!isRightDirection)
		{
			accAdd.y = -accAdd.y;
			accAdd.x = -accAdd.x;
		}		
		return accAdd;		
	}
	
	public static float getOffsetAccelerator2(Vector3 accelerator)
	{						
		float accel = accelerator.y;
		// Clamps to ±0.5, then removes a 0.1 dead zone on each side, so the output lies in ±0.4.
		// For example, 0.3 gives 0.2, -0.05 gives 0, and -0.5 gives -0.4.
		accel = Mathf.Clamp(accel,-0.5f,0.5f);		
		if(accel <0)
		{
			if(Mathf.Abs(accel) < offsetAcceleratorZeroRange )			
			{
				accel = 0;	
			}
			else
			{
				accel += offsetAcceleratorZeroRange;							
			}				
		}		
		else if(accel < offsetAcceleratorZeroRange)
		{
			accel = 0;			
		}
		else 
		{
			accel -= offsetAcceleratorZeroRange;							
		}		
		return accel;	
	}
	
	
	public static float getOffsetAcceleratorHorizon(Vector3 accelerator)
	{
		float accel = accelerator.x;
		// Clamps to ±0.4, removes a 0.15 dead zone and scales by 1.5, so the output lies in
		// ±0.375. For example, 0.25 gives 0.1, which becomes 0.15.
		accel = Mathf.Clamp(accel,-0.4f,0.4f);
		if(accel < 0)
		{
			if(Mathf.Abs(accel) < offsetAcceleratorHorizonZeroRange )
			{
				accel =0;		
			}
			else
			{	
				accel +=offsetAcceleratorHorizonZeroRange ;							
			}
		}
		else if(accel < offsetAcceleratorHorizonZeroRange)
		{	
			accel = 0;
		}
		else
		{
			accel -= offsetAcceleratorHorizonZeroRange;						
		}
		accel*=1.5f;
		return accel;
	}	
	
	static Vector3 CorrectRawAcceleration(Vector3 lastAcc, Vector3 currentAcc)
	{
		float deltaX01 = Mathf.Abs(currentAcc.x - lastAcc.x);
		float deltaY01 = Mathf.Abs(currentAcc.y - lastAcc.y);
		
		float toleranceX01 = (deltaX01 > 0.0f && deltaX01 <= staticAccToleranceXAxis01) ? deltaX01 :staticAccToleranceXAxis01;
		float toleranceY01 = (deltaY01 > 0.0f && deltaY01 <= staticAccToleranceYAxis01) ? deltaY01 : staticAccToleranceYAxis01;

			if(toleranceX01 == deltaX01)
			{
				currentAcc.x = lastAcc.x;				
			}
			if (toleranceY01 == deltaY01) 
			{
				currentAcc.y = lastAcc.y;
			} 
			else 
			{

			}				
		return currentAcc;
	}
}
