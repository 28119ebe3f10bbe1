/*
 * Runs a trap that waits for ActivateTrap, counts off activationDelay, then opens its hitbox.
 * While uses remain, it closes the hitbox after two physics steps, reloads, charges and rearms its
 * trigger. With no uses left, it plays its destroyed animation, waits disapearTime, kills its own
 * actor and leaves the construction grid. The ready flag splits Update between arming, which
 * covers reload and charge, and waiting to trigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActorTrapBehaviour : MonoBehaviour {
	public Actor actor { get; set; }
	public TowerDefTowerDatabase.Towers id;
	public GameObject TowerObject;
	public Hitbox trapHitbox;
	public TrapTrigger trapTrigger;
	public bool prePlaced;

	TowerSoundEffects towerSoundEffects = null;
	TowerAnimations towerAnimations = null;

	[Header("Economy costs")]
	public int reuseTimes;

	[Header("Trap values")]
	public float damage = 1;
	public Global.DamageType damageType;

	public float buildDelay;
	public float activationDelay;

	public float reloadTime;
	public float chargeTime;
	public float disapearTime;
	public bool ready;
	public bool triggered;
	public bool activate;
	public bool facingRight = true;

	float buildCountdown;
	float activationCountdown;
	float reloadCountdown;
	float chargeCountdown;
	float disapearCountdown;
	bool destroyed;

	public GameObject EffectAtTrigger;

	private void Awake() {
		actor = GetComponent<Actor>();
		towerAnimations = GetComponent<TowerAnimations>();
		towerSoundEffects = GetComponentInChildren<TowerSoundEffects>();

		// Faction and damage are copied to the hitbox only here, so later changes to damage do not
		// reach it.
		trapHitbox.faction = actor.faction;
		trapHitbox.damage = damage;
	}

	void Start() {
		if(prePlaced) {
			ConstructionGrid.instance.AddToConstructionGrid(this, actor.gridCoords);
			if(towerAnimations != null) {
				towerAnimations.PlayIdle();
			}
		} else {
			if(towerSoundEffects != null) {
				towerSoundEffects.PlayAudio(TowerBasicActions.build);
			}
			if(towerAnimations != null) {
				towerAnimations.PlayBuild();
			}
		}

		actor.currentState = Global.ActorStates.state_normal;
		activationCountdown = activationDelay;

		// With no build delay the trap is armed at once; otherwise Update arms it when
		// buildCountdown runs out.
		if(buildDelay > 0) {
			buildCountdown = buildDelay;
			if(towerAnimations != null) {
				towerAnimations.PlayBuild();
			}
		} else {
			ready = true;
		}
	}

	void Update() {
		if(GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused() || GeneralGameController.instance.IsRealTimePause()) {
			return;
		}
		if(actor.HP <= 0) {
			return;
		}

		if(buildCountdown > 0) {
			buildCountdown -= Time.deltaTime;
			if(buildCountdown <= 0) {
				ready = true;
			}
		}
		// While the trap is not ready, Reload runs first and sets chargeCountdown when it
		// finishes, so Charge starts counting in the same frame.
		if(!ready) { //Activation Mech
			if(reloadCountdown > 0) {
				Reload();
			}
			if(chargeCountdown > 0) {
				Charge();
			}
		} else { //Recharge mech
			if(triggered) {
				// triggered comes from ActivateTrap; the trap waits activationDelay before Trigger
				// runs, and Trigger clears ready so it runs once per arming.
				if(!activate) {
					activationCountdown -= Time.deltaTime;
					if(activationCountdown <= 0) {
						activate = true;
					}
				} else {
					Trigger();
				}
			} else {
				if(actor.HP <= 0) {
					Trigger();
				}
			}
		}
	}

	bool CheckEnergyConnection() {
		if(ConstructionGrid.instance.CheckEnergyGrid(actor.gridCoords)) {
			return true;
		}
		return false;
	}

	public void Turn(bool left, bool right) {
		if(left) {
			facingRight = false;
			TowerObject.transform.localScale = new Vector3(-1, 1, 1);
		}
		if(right) {
			facingRight = true;
			TowerObject.transform.localScale = new Vector3(1, 1, 1);
		}
	}

	public void ActivateTrap() {
		triggered = true;
	}

	void Trigger() {
		// Disabling the trigger stops new activations until Charge turns it back on.
		trapTrigger.gameObject.SetActive(false);
		trapHitbox.gameObject.SetActive(true);

		if(EffectAtTrigger != null && EffectsPool.instance != null) {
			GameObject g = EffectsPool.instance.GetEffect(EffectAtTrigger, Vector3.one);
			g.transform.position = this.transform.position;
			g.SetActive(true);
		}

		if(towerAnimations != null) {
			towerAnimations.PlayFire();
		}

		if(towerSoundEffects != null) {
			towerSoundEffects.PlayAudio(TowerBasicActions.fire);
		}

		ready = false;

		if(reuseTimes > 0) {
			reuseTimes--;
			reloadCountdown = reloadTime;
			StartCoroutine(PostHitbox());
		} else {
			if(towerAnimations != null) {
				towerAnimations.PlayDestroyed();
			}
			StartCoroutine(PostHitbox2());
		}
	}

	/// <summary>
	/// Keeps the hitbox active for two physics steps, then closes it.
	/// </summary>
	IEnumerator PostHitbox() {
		yield return new WaitForFixedUpdate();
		yield return new WaitForFixedUpdate();
		trapHitbox.gameObject.SetActive(false);
	}

	/// <summary>
	/// Counts disapearTime frame by frame and closes the hitbox after two more physics steps. It
	/// then removes the trap by dealing 500000 damage to its actor and, if no uses remain, freeing
	/// its grid cell.
	/// </summary>
	IEnumerator PostHitbox2() {
		while(disapearCountdown < disapearTime) {
			disapearCountdown += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForFixedUpdate();
		yield return new WaitForFixedUpdate();
		trapHitbox.gameObject.SetActive(false);
		actor.TakeFinalDamage(500000);
		if(reuseTimes == 0) {
			ConstructionGrid.instance.RemoveFromConstructionGrid(actor.gridCoords, false);
		}
	}

	void Reload() {
		//patch for model limitation with timing
		reloadCountdown -= Time.deltaTime;
		if(reloadCountdown <= 0) {
			// Trigger reloads only for a use it has counted off, so a reload with the count at 0
			// still readies the last use; only a count below 0 kills the trap here. The charge still
			// starts after that.
			if(reuseTimes < 0) {
				if(towerAnimations != null) {
					towerAnimations.PlayDestroyed();
				}
				actor.TakeFinalDamage(500000);
				StartCoroutine(PostHitbox());
			}
			chargeCountdown = chargeTime;

			if(towerAnimations != null) {
				towerAnimations.PlayReload();
			}

			if(towerSoundEffects != null) {
				towerSoundEffects.PlayAudio(TowerBasicActions.reload);
			}
		}
	}

	/// <summary>
	/// Finishes arming: clears triggered and activate, restarts activationDelay and turns the
	/// trigger back on, so the next ActivateTrap call can start a new cycle.
	/// </summary>
	void Charge() {
		//patch for model limitation with timing
		chargeCountdown -= Time.deltaTime;
		if(chargeCountdown <= 0) {
			ready = true;
			triggered = false;
			ready = true;
			triggered = false;
			activationCountdown = activationDelay;
			activate = false;
			trapTrigger.gameObject.SetActive(true);

			if(towerAnimations != null) {
				towerAnimations.PlayCharge();
			}

			if(towerSoundEffects != null) {
				towerSoundEffects.PlayAudio(TowerBasicActions.charge);
			}
		}
	}
}
