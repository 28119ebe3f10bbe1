using UnityEngine;

/// <summary>
/// Drives a grab-throw that starts as soon as the component exists. The component destroys its own
/// object when recovery ends.
/// </summary>
public class ThrowAttack : MonoBehaviour
{
	public Actor actor;
	public ActorCharacterBehaviour characterBehaviour;

	public Global.Factions faction;
	public CommandDirections direction;
	[Header("Cost")]
	public float staminaCost;
	[Header("Frame control")]
	public Vector2 startUp;
	public Vector2 active;
	public Vector2 recovery;
	[Header("Attack properties")]
	public float damage;
	[Tooltip("Replaces value from Hitbox if set. \nHit stun if hit successful")]
	public int hitStun;
	[Tooltip("Only important if left or right. \nKnockback if hit successful")]
	public float knockback;
	[Tooltip("Only important if left or right. \nAngle of the knock back. If facing right, Right is 0, Up is 90")]
	public float knockbackAngle;

	private int frameCount;
	private bool attacking;

	void Start() {
		actor = GetComponentInParent<Actor>();
		characterBehaviour = GetComponentInParent<ActorCharacterBehaviour>();
		faction = actor.faction;
		StartAttack();
	}

	private void FixedUpdate() {
		if (attacking) {
			frameCount++;
			// Before the active frame, the grabbed actor is held so that its grab pivot sits at
			// the grabber's grab point.
			if (frameCount < active.x) {
				// A grabbed actor that dies before the throw is dropped instead of being held.
				if (characterBehaviour.currentGrabbedActor.HP <= 0) {
					characterBehaviour.Drop();
				}
				else {
					characterBehaviour.currentGrabbedActor.transform.position = characterBehaviour.grabPoint.position - (characterBehaviour.grabPivot.position - characterBehaviour.currentGrabbedActor.transform.position);
				}
			}
			// The throw happens on exactly the first active frame, and the grab is cleared so the
			// actor is thrown only once.
			if (frameCount == active.x) {
				if (characterBehaviour.currentGrabbedActor != null) {
					characterBehaviour.currentGrabbedActor.GetComponent<ActorCharacterBehaviour>().Thrown(direction, damage, hitStun, knockback, knockbackAngle, actor.faction);
					characterBehaviour.currentGrabbedActor = null;
				}
				Recover();
				actor.SetState(Global.ActorStates.state_normal);
			}
			// Once recovery ends, the actor can act again and this throw object is removed.
			if (frameCount >= recovery.y) {
				actor.activable_frame = true;
				Destroy(gameObject);
			}
		}
	}

	public void ForceRecovery() {
		frameCount = (int)recovery.x;
		Recover();
	}

	public void StartAttack() {
		StartUp();
		actor.activable_frame = false;
	}

	private void StartUp() {
		// Like RangedAttack, the startup span is y minus x, while the active and recovery spans
		// add one.
		int frameAmount = (int)startUp.y - (int)startUp.x;
		actor.startupLag = frameAmount;
		attacking = true;
	}

	private void Activate(Vector2 active, GameObject hitbox) {
		int frameAmount = (int)active.y - (int)active.x + 1;
		actor.activeFrames = frameAmount;
	}

	private void Recover() {
		int frameAmount = (int)recovery.y - (int)recovery.x + 1;
		actor.recoveryLag = frameAmount;
	}
}
