/*
 * Runs a targeting-ring mode around a target. EnterDFM spends 15 power from the scene's Fighter
 * and grows the ring from 0 to 1 over fadeTime, ignoring time scale; InDFMModel then sets inDFM
 * and turns Update on. Each frame, Update compares the target's screen position with the ring's.
 * If the target has been outside the ring but still on screen for about four flash steps, the mode
 * ends. ExitDFM shrinks the ring and OutDFMModel clears endDFM; the beginDFM and endDFM flags
 * block new transitions while an animation runs.
 */
using UnityEngine;

public class DFMController : MonoSingleton<DFMController>
{
	public PackedSprite ring;

	public float radius;

	public float diameter;

	public bool inDFM;

	public bool beginDFM;

	public bool endDFM;

	public Transform target;

	public float DFMRangeDistance;

	private Fighter fighterScript;

	private Vector3 enemyScreenPoint;

	private Vector3 ringScreenPoint;

	private Vector3 enemyViewPoint;

	private float distanceOfEnemyBetweenRing;

	public float fadeTime = 0.1f;

	public bool inRing;

	private int flashTime;

	private float flashInterval = 0.15f;

	/// <summary>
	/// Toggles the mode, so repeated calls alternate between entering and leaving.
	/// </summary>
	public void DFMAction(Transform target, float radius)
	{
		if (inDFM)
		{
			ExitDFM();
		}
		else
		{
			EnterDFM(target, radius);
		}
	}

	public void EnterDFM(Transform target, float radius)
	{
		// Returns early while a grow or shrink animation is running or the mode is already on.
		if (inDFM || beginDFM || endDFM)
		{
			return;
		}
		// The first Fighter found in the scene is cached and reused on later calls.
		if (fighterScript == null)
		{
			fighterScript = Object.FindObjectOfType(typeof(Fighter)) as Fighter;
		}
		if (fighterScript.power < 15f)
		{
			Messenger.Broadcast("UpdatePowerStateWarn");
			return;
		}
		fighterScript.power -= 15f;
		SoundManager.inst.PlayDFMSound("DFMSound");
		this.radius = radius;
		diameter = radius * 2f;
		this.target = target;
		beginDFM = true;
		ring.Hide(false);
		Messenger<bool>.Broadcast("DFMFlyAction", true);
		// iTween calls UpdateRing with values from 0 to 1, then calls InDFMModel to finish
		// entering.
		iTween.ValueTo(base.gameObject, iTween.Hash("from", 0, "to", 1, "time", fadeTime, "onupdate", "UpdateRing", "onupdatetarget", base.gameObject, "oncomplete", "InDFMModel", "oncompletetarget", base.gameObject, "ignoretimescale", true));
	}

	public void ExitDFM()
	{
		// Works only from the settled in-mode state, so calls made during the grow animation are
		// ignored.
		if (inDFM && !beginDFM && !endDFM)
		{
			endDFM = true;
			inDFM = false;
			ring.Hide(true);
			inRing = false;
			// Stops Update while the ring shrinks.
			base.enabled = false;
			Messenger<bool>.Broadcast("DFMFlyAction", false);
			iTween.ValueTo(base.gameObject, iTween.Hash("from", 1, "to", 0, "time", fadeTime, "onupdate", "UpdateRing", "onupdatetarget", base.gameObject, "oncomplete", "OutDFMModel", "oncompletetarget", base.gameObject, "ignoretimescale", true));
		}
	}

	public void UpdateRing(float newValue)
	{
		// With radius 50 the diameter is 100, so at 0.5 the ring is 50 by 50 at half alpha.
		ring.SetSize(diameter * newValue, diameter * newValue);
		ring.SetColor(new Color(1f, 1f, 1f, newValue));
	}

	public void InDFMModel()
	{
		beginDFM = false;
		inDFM = true;
		// Stored squared so it can be compared with sqrMagnitude without a square root; radius 50
		// gives 2500.
		DFMRangeDistance = radius * radius;
		flashTime = 0;
		flashInterval = 0.15f;
		base.enabled = true;
	}

	public void OutDFMModel()
	{
		endDFM = false;
	}

	private void Update()
	{
		if (inDFM && (bool)target && !MonoSingleton<CameraManager>.inst.inAutoCameraPerspective)
		{
			if ((bool)MonoSingleton<CameraManager>.inst.CurrentCamera && MonoSingleton<CameraManager>.inst.CurrentCamera.name == "Main Camera" && (bool)target)
			{
				enemyScreenPoint = MonoSingleton<CameraManager>.inst.CurrentCamera.WorldToScreenPoint(target.position);
				// The target is projected through the current camera and the ring through the HUD
				// camera, so both end up in pixels.
				ringScreenPoint = MonoSingleton<CameraManager>.inst.HUDCamera.WorldToScreenPoint(ring.transform.position);
				// z holds depth, so it is cleared to keep the distance in the screen plane.
				enemyScreenPoint.z = 0f;
				ringScreenPoint.z = 0f;
				distanceOfEnemyBetweenRing = (enemyScreenPoint - ringScreenPoint).sqrMagnitude;
				if (distanceOfEnemyBetweenRing <= DFMRangeDistance)
				{
					inRing = true;
					flashTime = 0;
					flashInterval = 0.15f;
					ring.Hide(false);
				}
				else if (InScreenPoint(enemyScreenPoint))
				{
					inRing = false;
					FlashRing();
				}
			}
			else
			{
				// Leaving the main camera view ends the mode.
				ExitDFM();
			}
		}
	}

	private void FlashRing()
	{
		if (!inRing)
		{
			// Every 0.15 s of Time.deltaTime the ring toggles visibility. The fourth toggle makes
			// flashTime 4, which ends the mode after roughly 0.6 s outside the ring.
			if (flashInterval <= 0f)
			{
				if (ring.IsHidden())
				{
					ring.Hide(false);
				}
				else
				{
					ring.Hide(true);
				}
				flashTime++;
				flashInterval = 0.15f;
				if (flashTime > 3)
				{
					ExitDFM();
				}
			}
			flashInterval -= Time.deltaTime;
		}
	}

	private bool InViewPoint(Vector3 vector3)
	{
		if (vector3.x <= 1f && vector3.x >= 0f && vector3.y <= 1f && vector3.y >= 0f)
		{
			return true;
		}
		return false;
	}

	private bool InScreenPoint(Vector3 vector3)
	{
		// Tests whether the point lies inside the current camera's pixel rectangle.
		if (vector3.x >= 0f && vector3.x < (float)MonoSingleton<CameraManager>.inst.CurrentCamera.pixelWidth && vector3.y >= 0f && vector3.y <= (float)MonoSingleton<CameraManager>.inst.CurrentCamera.pixelHeight)
		{
			return true;
		}
		return false;
	}
}
