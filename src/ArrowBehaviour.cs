/*
 * Points an on-screen arrow from a source transform toward a target outside the middle of the
 * current camera's view, hiding it when the target is inside that region and within range. Each
 * frame, Update rotates this object toward the target's viewport offset, eases the arrow child
 * outward, widens the sprite by distance and blinks an optional second sprite. setSrcAndTargetTF
 * assigns the pair and re-enables the component; once either transform or the camera is gone,
 * Update hides everything and disables itself.
 */
using UnityEngine;

public class ArrowBehaviour : MonoBehaviour
{
	public Transform arrowEntity;

	public PackedSprite packedSprite;

	public Transform srcTF;

	public Transform targetTF;

	public bool reverse;

	public PackedSprite gantanSprite;

	private float lastRotateZAngle;

	private float arrowLocalYVelocity;

	private Vector3 localEulerAngles = Vector3.zero;

	/// <summary>
	/// Squared 10000-unit range, so comparisons need no square root.
	/// </summary>
	private float radarShowDisatanceSqr = Mathf.Pow(10000f, 2f);

	private Vector3 localPosition = Vector3.zero;

	public float minDistance;

	private float width;

	private float heigh;

	private float scaleModule;

	public float distanceModule = 1f;

	private Vector3 arrowTransformLocalScale = new Vector3(1f, 1f, 1f);

	private float distance;

	public float maxDistance = 1000f;

	private float flickerDeltaTime = 0.1f;

	private float flickerTime;

	private bool isShow;

	private void Start()
	{
		width = packedSprite.width;
		heigh = packedSprite.height;
	}

	private void Update()
	{
		// While time is paused the arrow keeps its last pose.
		if (Time.deltaTime == 0f)
		{
			return;
		}
		if ((bool)srcTF && (bool)targetTF && (bool)MonoSingleton<CameraManager>.inst.CurrentCamera)
		{
			setArrowParentRotate(srcTF, targetTF);
			if (!reverse)
			{
				setArrowLocalPosition(srcTF, targetTF);
			}
			setArrowsSize(srcTF, targetTF);
			if ((Object)gantanSprite != (Object)null)
			{
				gantanSprite.transform.rotation = Quaternion.identity;
				FlickerGantan();
			}
		}
		else
		{
			Hide(hide: true);
			base.enabled = false;
		}
	}

	public void setSrcAndTargetTF(Transform srcTF, Transform targetTF, string name)
	{
		this.srcTF = srcTF;
		this.targetTF = targetTF;
		packedSprite.DoAnim(name);
		Hide(hide: false);
		base.enabled = true;
	}

	private void setArrowParentRotate(Transform srcTF, Transform targetTF)
	{
		float rotateZAngle = getRotateZAngle2(srcTF, targetTF);
		// getRotateZAngle2 only returns -1 for an on-screen target, since real angles lie between
		// 90 and 450.
		if (rotateZAngle == -1f && getDistance(srcTF, targetTF) && !reverse)
		{
			Hide(hide: true);
			return;
		}
		Hide(hide: false);
		rotateZAngle %= 360f;
		// Reduces to angle minus 10, so 270 becomes 260; LerpAngle then moves 5×deltaTime of the
		// way, wrapping across 360.
		rotateZAngle = (2f * rotateZAngle / 20f - 1f) * 10f;
		rotateZAngle = Mathf.LerpAngle(lastRotateZAngle, rotateZAngle, Time.deltaTime * 5f);
		localEulerAngles.z = rotateZAngle;
		base.transform.localEulerAngles = localEulerAngles;
		lastRotateZAngle = rotateZAngle;
	}

	private bool getDistance(Transform trans, Transform trans1)
	{
		if ((trans.position - trans1.position).sqrMagnitude > radarShowDisatanceSqr)
		{
			return false;
		}
		return true;
	}

	private float getRotateZAngle2(Transform srcTF, Transform targetTF)
	{
		float result = 0f;
		if ((bool)srcTF && (bool)targetTF)
		{
			Vector3 vector = MonoSingleton<CameraManager>.inst.CurrentCamera.WorldToViewportPoint(targetTF.position);
			Vector3 vector2 = getRelativePoint(vector);
			if (IsInCameraViewport(vector2))
			{
				return -1f;
			}
			// Behind the camera, stretches the horizontal offset: 0.4 is multiplied by 2 to 0.8,
			// and 1.5 is multiplied by 3/1.5 = 2 to 3.0.
			if (vector.z < 0f)
			{
				float num = Mathf.Abs(vector2.x);
				if (num < 0.2f)
				{
					vector2.x = vector2.x;
				}
				else if (num > 0.2f && num < 1f)
				{
					num *= 5f;
					num = Mathf.Clamp(num, 1f, 3f);
					vector2.x = vector2.x * num;
				}
				else if (num < 3f)
				{
					num = 3f / num;
					num = Mathf.Clamp(num, 1f, 3f);
					vector2.x = num * vector2.x;
				}
				else
				{
					vector2.x = vector2.x;
				}
			}
			// Radians to degrees plus 270, so a target straight up (0, 1) gives 360.
			result = Mathf.Atan2(vector2.y, vector2.x) * 57.29578f + 270f;
		}
		return result;
	}

	private Vector3 getRelativePoint(Vector3 targetViewPoint)
	{
		Vector3 zero = Vector3.zero;
		// Centres the point on the viewport middle; behind the camera the projection is mirrored,
		// so both axes are flipped.
		zero = ((!(targetViewPoint.z < 0f)) ? new Vector3(targetViewPoint.x - 0.5f, targetViewPoint.y - 0.5f, targetViewPoint.z) : new Vector3(0.5f - targetViewPoint.x, 0.5f - targetViewPoint.y, targetViewPoint.z));
		return zero;
	}

	private bool IsInCameraViewport(Vector3 targetViewPoint)
	{
		if (targetViewPoint.z < 0f)
		{
			return false;
		}
		// The central 90% of the viewport counts as visible.
		if ((double)targetViewPoint.x < -0.45 || (double)targetViewPoint.x > 0.45 || (double)targetViewPoint.y < -0.45 || (double)targetViewPoint.y > 0.45)
		{
			return false;
		}
		return true;
	}

	private void setArrowLocalPosition(Transform srcTF, Transform targetTF)
	{
		if ((bool)srcTF && (bool)targetTF)
		{
			Vector3 targetViewPoint = MonoSingleton<CameraManager>.inst.CurrentCamera.WorldToViewportPoint(targetTF.position);
			Vector3 relativePoint = getRelativePoint(targetViewPoint);
			if (!IsInCameraViewport(relativePoint))
			{
				float num = 0f;
				// Picks the arrow's offset by depth: in front, 180 under 500 units and 150 beyond;
				// behind, 210 within 500 and 250 farther.
				num = ((!(relativePoint.z > 0f)) ? ((!(relativePoint.z > -500f)) ? 250f : 210f) : ((!(relativePoint.z < 500f)) ? 150f : 180f));
				float current = arrowEntity.localPosition.y;
				// SmoothDamp keeps its velocity between frames in arrowLocalYVelocity.
				current = Mathf.SmoothDamp(current, num * distanceModule, ref arrowLocalYVelocity, 0.38f);
				localPosition.y = current;
				arrowEntity.localPosition = localPosition;
			}
		}
	}

	private void setArrowsSize(Transform srcTF, Transform targetTF)
	{
		distance = (srcTF.position - targetTF.position).sqrMagnitude;
		// Squared distance scaled by 1e-6 and capped at 1, so width runs from 1.5× at zero to 0.5×
		// at 1000 units or more; SetSize is called only when the factor changes.
		float num = distance * 1E-06f;
		if (num > 1f)
		{
			num = 1f;
		}
		if (scaleModule != 1.5f - num)
		{
			scaleModule = 1.5f - num;
			packedSprite.SetSize(width * scaleModule, heigh);
		}
	}

	public void setArrowColor(Color color)
	{
		packedSprite.SetColor(color);
	}

	public void Hide(bool hide)
	{
		packedSprite.Hide(hide);
		if ((Object)gantanSprite != (Object)null)
		{
			gantanSprite.Hide(hide);
		}
	}

	public bool isHide()
	{
		return packedSprite.IsHidden();
	}

	private void FlickerGantan()
	{
		// Blink interval uses the distance stored by setArrowsSize this frame, from 0.05 s up to
		// 0.4 s at about 632 units.
		flickerDeltaTime = Mathf.Clamp(distance * 1E-06f, 0.05f, 0.4f);
		if (flickerTime < flickerDeltaTime)
		{
			flickerTime += Time.deltaTime;
			return;
		}
		flickerTime = 0f;
		if (isShow)
		{
			gantanSprite.PlayAnim("hide");
			isShow = false;
		}
		else
		{
			gantanSprite.PlayAnim("show");
			isShow = true;
		}
	}
}
