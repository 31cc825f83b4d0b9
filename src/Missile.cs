/*
 * Flies a homing missile drawn from "MissilePool" and mirrors its end and its loss of lock to
 * remote peers. MoveForward resets the per-flight state and starts guidance. Update then steers in
 * two phases: first toward a predicted lead point, then straight at the target once within
 * step2Distance. It drops the target when the turn budget runs out, and it drives the
 * incoming-warning text, beep and radar arrow while the target is the local player. Hits, lifetime
 * expiry and game over all lead to EndMoveForward, which clears effects, notifies peers and
 * returns the object to the pool. The static Radar.isIncoming flag is shared by all missiles, and
 * canFlash marks the one that set it.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public class Missile : Photon.MonoBehaviour
{
	public float colliderSize = 30f;
	public float speed = 700f;
	public float limitRotateAngle1 = 40f;
	public float limitRotateAngle2 = 60f;
	public float step2Distance = 1500f;
	public float liveTime = 7f;
	public string missileType;
	public float maxRotateAngle = 90f;
	public Transform target;
	public ParticleEmitter missileEmit;
	public ParticleRenderer missileRender;
	public ParticleAnimator missileAnimator;
	public Transform redHead;
	public Transform damageTransform;
	public float damage;
	public string damageName;
	public bool isLocal;
	public Transform myTransform;
	public BoxCollider myCollider;
	public bool step1;
	public bool step2;
	/// <summary>
	/// Scales how far ahead of the target the phase-one lead point is placed.
	/// </summary>
	public float timeModules = 1.5f;
	private float angle;
	private float distance;
	private Vector3 direction;
	private Vector3 targetNextPosition;
	private Vector3 nextDirection;
	/// <summary>
	/// Assumed target speed used for lead prediction; MoveForward resets it to 250.
	/// </summary>
	private float targetSpeed = 250f;
	private bool isHited;
	private float t;
	private float liveTimeTemp;
	private Vector3 preMissileForward;
	/// <summary>
	/// Angle between the current heading and the heading at launch; once it exceeds maxRotateAngle,
	/// the missile loses its target.
	/// </summary>
	private float totleRotateAngle;
	private bool move;
	/// <summary>
	/// Target at launch, kept so that OnTriggerEnter can still score a hit after the lock was
	/// dropped.
	/// </summary>
	private Transform preTarget;
	public GameObject arrowPrefab;
	private GameObject arrow;
	private ArrowBehaviour arrowBehaviour;
	private Vector3 arrowLocalPosition = new Vector3(0f, -50f, 0f);
	private Transform radar;
	public GameObject player;
	public bool isInRing;
	/// <summary>
	/// Reciprocal of speed, so distance * speedModule is the flight time to the target.
	/// </summary>
	public float speedModule;
	public bool isAI;
	public string alias;
	public Camps camp;
	private MissileInfo missileInfo = new MissileInfo();
	/// <summary>
	/// Current beep period; playUpdateInterval below counts down to the next beep.
	/// </summary>
	private float playSoundInterval;
	private float playUpdateInterval;
	public bool canFlash;
	public Color color;
	/// <summary>
	/// Counts down to the next blink; it is reloaded from textFlahsTime.
	/// </summary>
	public float textFlahsTimeInterval;
	private float textFlahsTime = 0.5f;
	/// <summary>
	/// Weights passed to Utils.Choose for double and normal damage; the third, half-damage weight
	/// is 1 minus both.
	/// </summary>
	public float x2DamageProbability = 0.5f;
	public float normalDamageProbability = 0.7f;

	/// <summary>
	/// Subscribes to game events and builds the radar arrow under /UI/Radar; OnDestroy removes the
	/// same three listeners.
	/// </summary>
	private void Awake()
	{
		Messenger.AddListener("StartScene", StartScene);
		Messenger.AddListener("GameOver", GameOver);
		Messenger<GameObject>.AddListener("PlayerInit", PlayerInit);
		arrowPrefab = (GameObject)Resources.Load("Prefabs/MenuPrefabs/" + AppController.inst.deviceGen + "/MissileArrowRadar", typeof(GameObject));
		arrow = (GameObject)Instantiate(arrowPrefab);
		arrow.name = "MissileArrow";
		arrowBehaviour = arrow.GetComponent<ArrowBehaviour>();
		arrowBehaviour.reverse = true;
		radar = GameObject.Find("/UI/Radar").transform;
		arrow.transform.parent = radar;
		arrow.transform.localPosition = arrowLocalPosition;
		player = GameObject.Find(MonoSingleton<UserProfile>.inst.UserId);
	}

	private void OnDestroy()
	{
		Messenger<GameObject>.RemoveListener("PlayerInit", PlayerInit);
		Messenger.RemoveListener("StartScene", StartScene);
		Messenger.RemoveListener("GameOver", GameOver);
	}

	private void GameOver()
	{
		EndMoveForward();
	}

	/// <summary>
	/// Rebuilds the radar arrow only if it was destroyed, finding "Radar" by name and starting it
	/// hidden.
	/// </summary>
	private void StartScene()
	{
		if (!arrow)
		{
			arrow = (GameObject)Instantiate(arrowPrefab);
			arrowBehaviour = arrow.GetComponent<ArrowBehaviour>();
			arrowBehaviour.reverse = true;
			arrowBehaviour.Hide(true);
			radar = GameObject.Find("Radar").transform;
			arrow.transform.parent = radar;
			arrow.transform.localPosition = arrowLocalPosition;
		}
	}

	private void PlayerInit(GameObject obj)
	{
		player = obj;
	}

	/// <summary>
	/// Call after target, myTransform and speed are set; a zero speed makes speedModule infinite.
	/// </summary>
	public void MoveForward()
	{
		move = false;
		step1 = false;
		step2 = false;
		liveTimeTemp = liveTime;
		isHited = false;
		preMissileForward = myTransform.forward;
		speedModule = 1f / speed;
		// Tells the target it is being fired at and fills the info that Update sends each frame.
		if ((bool)target)
		{
			target.SendMessage("SetBeFiring", SendMessageOptions.DontRequireReceiver);
			missileInfo.destTF = target;
			missileInfo.srcTF = base.transform;
			preTarget = target;
			targetSpeed = 250f;
			if ((bool)player)
			{
				if (target == player.transform)
				{
					arrowBehaviour.setSrcAndTargetTF(player.transform, myTransform, "Missile");
					// Only the missile that finds Radar.isIncoming unset claims the warning, and
					// canFlash records that claim.
					if (!Radar.isIncoming)
					{
						Radar.isIncoming = true;
						canFlash = true;
					}
				}
			}
		}
		else
		{
			// No target, so the arrow and warning text are cleared.
			arrowBehaviour.srcTF = null;
			arrowBehaviour.Hide(true);
			TextManager.inst.ShowIncoming(string.Empty);
			preTarget = null;
		}
		// Picks the trail color by missile type; a check on UserProfile.today can override it with
		// a third color.
		if (missileType != null && missileType.Contains("V"))
		{
			missileAnimator.colorAnimation = MonoSingleton<DataManager>.inst.missileColor1;
		}
		else
		{
			missileAnimator.colorAnimation = MonoSingleton<DataManager>.inst.missileColor2;
		}
		if (MonoSingleton<UserProfile>.inst.today.Contains("-4-1") || MonoSingleton<UserProfile>.inst.today.Contains("-04-01"))
		{
			missileAnimator.colorAnimation = MonoSingleton<DataManager>.inst.missileColor3;
		}
		// Set last so Update starts steering only after the state above is reset.
		move = true;
		step1 = true;
	}

	private void Update()
	{
		// Skips the whole frame while time is paused.
		if (Time.deltaTime == 0f)
		{
			return;
		}
		if (!Radar.isIncoming)
		{
			Radar.isIncoming = true;
			canFlash = true;
		}
		if ((bool)player && target == player.transform)
		{
			if (canFlash)
			{
				TextManager.inst.ShowIncoming("Rocket is coming!");
				// 1000000 is 1000 units squared, so beyond 1000 units it beeps every 0.5 s and
				// closer every 0.12 s.
				if ((myTransform.position - target.position).sqrMagnitude > 1000000f)
				{
					playSoundInterval = 0.5f;
				}
				else
				{
					playSoundInterval = 0.12f;
				}
				// Every textFlahsTime seconds, toggles the warning alpha between 1 and 0.2 and
				// shows or hides the arrow.
				if (textFlahsTimeInterval <= 0f)
				{
					if (color.a == 1f)
					{
						color.a = 0.2f;
						TextManager.inst.SetIncomingColor(color);
					}
					else
					{
						color.a = 1f;
						TextManager.inst.SetIncomingColor(color);
					}
					if (arrowBehaviour.isHide())
					{
						arrowBehaviour.Hide(false);
					}
					else
					{
						arrowBehaviour.Hide(true);
					}
					textFlahsTimeInterval = textFlahsTime;
				}
				if (playUpdateInterval <= 0f)
				{
					SoundManager.inst.PlayIncomingSound("MissileIncomingSound");
					playUpdateInterval = playSoundInterval;
				}
				playUpdateInterval -= Time.deltaTime;
				textFlahsTimeInterval -= Time.deltaTime;
			}
		}
		else if (canFlash)
		{
			canFlash = false;
			Radar.isIncoming = false;
			TextManager.inst.ShowIncoming(string.Empty);
			if ((bool)arrowBehaviour)
			{
				arrowBehaviour.Hide(true);
				arrowBehaviour.srcTF = null;
			}
		}
		if ((bool)MonoSingleton<CameraManager>.inst.CurrentCamera)
		{
			// Keeps the head sprite facing the active camera.
			redHead.rotation = MonoSingleton<CameraManager>.inst.CurrentCamera.transform.rotation;
		}
		if (move)
		{
			if (GameManager.inst.gameState == GameState.GameOver)
			{
				EndMoveForward();
			}
			if (liveTimeTemp <= 0f)
			{
				EndMoveForward();
			}
			if (step1 && (bool)target)
			{
				// With the defaults, distance 1400 and speed 700 give t = 2 s, so the lead point
				// is 250 * 2 * 1.5 = 750 units ahead of the target. The turn is capped at 40
				// degrees per second.
				direction = target.position - myTransform.position;
				distance = direction.magnitude;
				t = distance * speedModule;
				targetNextPosition = target.position + target.forward * targetSpeed * t * timeModules;
				nextDirection = targetNextPosition - myTransform.position;
				if (nextDirection != Vector3.zero)
				{
					myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation, Quaternion.LookRotation(nextDirection), limitRotateAngle1 * Time.deltaTime);
				}
				totleRotateAngle = Vector3.Angle(myTransform.forward, preMissileForward);
				if (totleRotateAngle > maxRotateAngle)
				{
					SetTargetNull();
				}
				// Within 1500 units, switches to direct pursuit.
				if (distance <= step2Distance)
				{
					step1 = false;
					step2 = true;
				}
			}
			if (step2 && (bool)target)
			{
				direction = target.position - myTransform.position;
				// The off-axis angle is measured before this frame's turn.
				angle = Vector3.Angle(myTransform.forward, direction);
				if (direction != Vector3.zero)
				{
					myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation, Quaternion.LookRotation(direction), limitRotateAngle2 * Time.deltaTime);
				}
				totleRotateAngle = Vector3.Angle(myTransform.forward, preMissileForward);
				// With the defaults, the angle limit is 60 * 1500 / 700, about 128.6 degrees;
				// beyond it, or past the total turn budget, the lock is dropped.
				if (totleRotateAngle > maxRotateAngle || angle > limitRotateAngle2 * step2Distance * speedModule)
				{
					SetTargetNull();
				}
			}
			// Moves along the missile's own forward axis.
			myTransform.Translate(0f, 0f, speed * Time.deltaTime);
			liveTimeTemp -= Time.deltaTime;
		}
		if ((bool)target)
		{
			// Reports the squared distance to the target every frame, whether or not the missile
			// is moving.
			missileInfo.distanceSqrm = Vector3.SqrMagnitude(target.position - base.transform.position);
			target.SendMessage("SetBeFiringDistance", missileInfo, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void EndMoveForward()
	{
		// The guard makes repeat calls do nothing, for example a target hit followed by the water
		// or terrain check in the same trigger.
		if (move)
		{
			move = false;
			step1 = false;
			step2 = false;
			missileEmit.ClearParticles();
			// Tells peers to unspawn their copy of this missile.
			SendMessageToAllPeersReliably("ReceiveUnspawnMessage", string.Empty);
			if ((bool)arrowBehaviour)
			{
				arrowBehaviour.srcTF = null;
				arrowBehaviour.Hide(true);
			}
			if (canFlash)
			{
				TextManager.inst.ShowIncoming(string.Empty);
				canFlash = false;
				Radar.isIncoming = false;
			}
			MonoSingleton<PoolManager>.inst.Pools["MissilePool"].Unspawn(base.gameObject);
		}
	}

	/// <summary>
	/// Drops the lock here and on peers; preTarget is left intact so that a later collision can
	/// still count.
	/// </summary>
	private void SetTargetNull()
	{
		if ((bool)arrowBehaviour)
		{
			arrowBehaviour.srcTF = null;
			arrowBehaviour.Hide(true);
		}
		if (canFlash)
		{
			TextManager.inst.ShowIncoming(string.Empty);
			canFlash = false;
			Radar.isIncoming = false;
		}
		SendMessageToAllPeersReliably("ReceiveTaregtMessage", string.Empty);
		target = null;
	}

	[RPC]
	public void ReceiveUnspawnMessage(string data)
	{
		if (move)
		{
			missileEmit.ClearParticles();
			if ((bool)arrowBehaviour)
			{
				arrowBehaviour.srcTF = null;
				arrowBehaviour.Hide(true);
			}
			if (canFlash)
			{
				TextManager.inst.ShowIncoming(string.Empty);
				canFlash = false;
				Radar.isIncoming = false;
			}
			MonoSingleton<PoolManager>.inst.Pools["MissilePool"].Unspawn(base.gameObject);
		}
	}

	[RPC]
	public void ReceiveTaregtMessage(string data)
	{
		arrowBehaviour.srcTF = null;
		arrowBehaviour.Hide(true);
		target = null;
		if (canFlash)
		{
			TextManager.inst.ShowIncoming(string.Empty);
			canFlash = false;
			Radar.isIncoming = false;
		}
	}

	private void OnTriggerEnter(Collider col)
	{
		// Ignores collisions with the damage source or its parent.
		if ((bool)damageTransform)
		{
			if (col.transform == damageTransform)
			{
				return;
			}
			if (damageTransform.parent != null && col.transform == damageTransform.parent)
			{
				return;
			}
		}
		// Only the first trigger after MoveForward is handled; later ones are ignored until the
		// next launch.
		if (!isHited)
		{
			isHited = true;
			if (target == null && preTarget != null)
			{
				target = preTarget;
			}
			if ((bool)target)
			{
				// A hit counts when the collider is the target or a direct child of it.
				if (col.transform == target || col.transform.parent == target)
				{
					// Damage is applied only to the local player or to another player whose type
					// is not Team.
					if ((bool)player && target.gameObject == player)
					{
						ApplyDamage(target);
						EndMoveForward();
					}
					else
					{
						foreach (GamePlayer otherGamePlayer in GameManager.inst.otherGamePlayers)
						{
							if (otherGamePlayer.userInfo.personType != PersonTypes.Team && target.gameObject == otherGamePlayer.player)
							{
								ApplyDamage(target);
								EndMoveForward();
								break;
							}
						}
					}
				}
			}
			// Water and terrain explode the missile even when it had no target.
			if (col.transform.name == "Water")
			{
				SoundManager.inst.PlayMissileExplosionSound("MissileExplosionSound_Water");
				ExplosionManager.inst.MissileToTerrainExplosion(myTransform.position);
				EndMoveForward();
			}
			else if (col.tag == "Terrain")
			{
				SoundManager.inst.PlayMissileExplosionSound("MissileExplosionSound");
				ExplosionManager.inst.MissileToTerrainExplosion(myTransform.position);
				EndMoveForward();
			}
		}
	}

	private void ApplyDamage(Transform target)
	{
		// Index 0 keeps normal damage, 1 doubles it and 2 halves it; the roll is skipped when
		// x2DamageProbability is 0. The factor multiplies the damage field in place and is also
		// broadcast.
		float damageFactor = 1f;
		if (x2DamageProbability != 0f)
		{
			int factorIndex = Utils.Choose(new float[] { normalDamageProbability, x2DamageProbability, 1f - normalDamageProbability - x2DamageProbability });
			if (factorIndex == 0)
			{
				damageFactor = 1f;
			}
			else if (factorIndex == 1)
			{
				damageFactor = 2f;
				damage *= damageFactor;
			}
			else
			{
				damageFactor = 0.5f;
				damage *= damageFactor;
			}
		}
		Messenger<float, float, string, Transform, int, string, Camps>.Broadcast("WeaponApplyDamage", damage, damageFactor, damageName, target, 0, alias, camp);
	}

	/// <summary>
	/// Uses a Photon RPC when online and connected, otherwise the GKSession binding if it is
	/// connected; otherwise nothing is sent.
	/// </summary>
	private void SendMessageToAllPeersReliably(string methodName, string param)
	{
		if (!PhotonNetwork.offlineMode && PhotonNetwork.connected)
		{
			photonView.RPC(methodName, PhotonTargets.Others, param);
		}
		else if (GKSessionController.inst.isConnected)
		{
			GKSessionBinding.SendMessageToAllPeersReliably(base.gameObject.name, methodName, param);
		}
	}
}
