using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A projectile attack timed in physics frames. startUp, active and recovery hold first and last
/// frame numbers in x and y.
/// </summary>
public class RangedAttack : MonoBehaviour {
	public Actor actor;
	public ActorCharacterBehaviour characterBehaviour;
	public AnimationOverwrite animOverwrite;
	public Global.Factions faction;
	public Transform firingSource;
	/// <summary>
	/// No serialized field backs this value, so it holds whatever was last assigned at runtime.
	/// </summary>
	public float maxRange { get; set; }
	[Header("Cost")]
	public float staminaCost;
	[Header("Frame control")]
	public Vector2 startUp;
	public Vector2 active;
	public GameObject projectile;
	public Vector2 recovery;
	[Header("Attack properties")]
	public Vector2 targetCoords;
	public float xVariation;
	[Tooltip("Replaces value from Hitbox if set. \nPiercing = 1+: can hit N\nPiercing = 0: can hit 1\nPiercing = -1: blocked by shields\nPiercing = -2: unblockable")]
	public int piercing;
	public int chaining;
	public float projectileTravelSpeed;
	public float damage;
	public Global.DamageType damageType;
	public int extraValue;
	[Tooltip("Replaces value from Hitbox if set. \nHit stun if hit successful")]
	public int hitStun;
	[Tooltip("Replaces value from Hitbox if set. \nPushback if hit is blocked or no knock back is set")]
	public float pushBack;
	[Tooltip("Replaces value from Hitbox if set. \nKnockback if hit successful")]
	public float knockback;
	[Tooltip("Replaces value from Hitbox if set. \nAngle of the knock back. If facing right, Right is 0, Up is 90")]
	public float knockbackAngle;

	private int frameCount;
	private bool attacking;
	public bool hitSuccess;
	private bool inRecovery;
	private List<Projectile> projectilePool;

	// Start is called before the first frame update
	void Start() {
		actor = GetComponentInParent<Actor>();
		characterBehaviour = GetComponentInParent<ActorCharacterBehaviour>();
		faction = actor.faction;
		animOverwrite = GetComponent<AnimationOverwrite>();
		projectilePool = new List<Projectile>();
	}

	private void LoadProjectiles() {
		GetAvailableProjectile();
	}

	public void SetTarget(Vector2 target) {
		targetCoords = target;
	}

	private void FixedUpdate() {
		// Frame counting stops during any kind of pause, so timing is measured in unpaused physics
		// steps.
		if (GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused() || GeneralGameController.instance.IsRealTimePause()) {
			return;
		}
		// Frames advance only while the actor stays in the normal state. Hit stun freezes the
		// attack rather than cancelling it.
		if (attacking && actor.currentState == Global.ActorStates.state_normal) {
			frameCount++;
			if (projectile != null) {
				// The projectile fires on exactly the first active frame.
				if ((int)active.x == frameCount) {
					Activate(active);
				}
				if ((int)active.y < frameCount && !inRecovery) {
					Recover();
				}
			}
			// For example, recovery.y = 40 means that on frame 40 the actor can act again and the
			// counter resets.
			if (frameCount >= recovery.y) {
				actor.activable_frame = true;
				attacking = false;
				frameCount = 0;
			}
		}
	}

	/// <summary>
	/// Destroyed pool entries are removed first, because Unity reports a destroyed object as null.
	/// </summary>
	private Projectile GetAvailableProjectile() {
		// first we remove what has been lost
		for (int i = projectilePool.Count-1; i >= 0; i--) {
			if (projectilePool[i] == null) {
				projectilePool.RemoveAt(i);
			}
		}

		Projectile p = null;
		
		// The last inactive projectile in the list is the one reused.
		for (int i = 0; i < projectilePool.Count; i++) {
			if (!projectilePool[i].gameObject.activeInHierarchy) {
				p = projectilePool[i];
			}
		}
		// When every pooled projectile is in flight, a new one is created with this actor's
		// faction.
		if (p == null) {
			GameObject gpro = Instantiate(projectile);
			gpro.transform.SetParent(transform);
			p = gpro.GetComponent<Projectile>();
			p.faction = actor.faction;
			projectilePool.Add(p);
		}
		return p;
	}

	public void ForceRecovery() {
		frameCount = (int) recovery.x;
		Recover();
	}

	public void StartAttack() {
		StartUp();
		actor.activable_frame = false;
		if (animOverwrite != null){
			animOverwrite.Animate();
		}
	}

	private void StartUp() {
		// With startUp = (1, 10), frameAmount is 9 because this span does not add one, unlike the
		// active and recovery spans.
		int frameAmount = (int)startUp.y - (int)startUp.x;
		actor.startupLag = frameAmount;
		attacking = true;
		inRecovery = false;
	}
	
	private void Activate(Vector2 active) {
		int frameAmount = (int)active.y - (int)active.x + 1;
		actor.activeFrames = frameAmount;

		Projectile p = GetAvailableProjectile();
		// The projectile stays disabled while it is placed and configured. It is unparented so it
		// does not follow the shooter.
		p.gameObject.SetActive(false);
		p.transform.position = firingSource.position;
		p.transform.SetParent(null);

		p.targetCoords = targetCoords;
		p.maxRange = maxRange;
		p.xVariance = xVariation;
		p.SetValues(actor.faction, damage, damageType, 0, projectileTravelSpeed, null, 0);
		if (characterBehaviour.facingLeft) {
			p.FaceLeft();
		}
		else {
			p.FaceRight();
		}
		p.gameObject.SetActive(true);
	}

	private void Recover() {
		int frameAmount = (int) recovery.y - (int) recovery.x + 1;
		actor.recoveryLag = frameAmount;
		inRecovery = true;
	}

	public void Interrupt() {
		attacking = false;
		frameCount = 0;
		actor.activable_frame = false;
	}
}
