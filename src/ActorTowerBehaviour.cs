/*
 * Runs a grid-placed turret. On start it registers with the construction grid and the tower
 * tracker. After that, an outside caller drives it through FixedUpdateMe, which handles energy,
 * aiming and firing, and UpdateMe, which handles damage, death and health effects. Firing passes a
 * chain of gates: reload, recoil, clip, a reason to fire, then charge-up. Aim fills the shared
 * target and targetCoords, which Fire then reads. The stat fields are only inputs;
 * RefreshFinalValues turns them and the additive external modifiers into the final values the
 * firing code uses.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActorTowerBehaviour : MonoBehaviour {
	public Actor actor { get; set; }
	public TowerDefTowerDatabase.Towers id;
	public GameObject TowerObject;
	public bool prePlaced;
	public bool unregistered = false;

	[Header("Energy generator")]
	public ConstructionGrid.EnergyGridTypes conectionType = ConstructionGrid.EnergyGridTypes.cross;
	/// <summary>
	/// Holds the last energy state, so the energized and unenergized animations play only when the
	/// state changes.
	/// </summary>
	public bool energized = true;

	TowerSoundEffects towerSoundEffects = null;
	TowerAnimations towerAnimations = null;

	[Header("Economy costs")]
	public int scrapCost;
	public int energyUse = 0;
	public int energyGiven = 0;

	[Header("Turret values")]
	public DetectionArea detectionArea;
	public Transform firingSource;
	public GameObject projectile;

	Projectile projectileComponent = null;

	public Global.DamageType damageType;

	public enum detectionTypes {
		singleLane,
		tripleLane,
		quintupleLane
	}
	public detectionTypes detectionLanes = detectionTypes.singleLane;
	public float damage = 1f;
	public float initialChargeupTime;
	[Tooltip("Speed of the projectile, in units per second, 0 is hitscan")]
	public float projectileTravelSpeed = 1f;
	public float chargeupTime = 0f;
	public float reloadTime;

	/// <summary>
	/// A detectionRange of 0 makes Aim use the detectionArea's list of detected actors instead of
	/// raycasts.
	/// </summary>
	public int detectionRange = 1;
	public int firingRange = 1;
	/// <summary>
	/// Shots per second; Fire turns the final rate into recoil time, so a rate of 2 waits 0.5 s
	/// between shots.
	/// </summary>
	public float rateOfFire = 1f;
	/// <summary>
	/// A clip size of -1 means an unlimited clip: the firing gate accepts -1, and Fire only counts
	/// down positive values.
	/// </summary>
	public int clipSize = -1;

	public LayerMask mask;

	[Header("Support modifiers")]
	public float HP5Modifier = 0;
	public float damageModifier = 0;
	public int rangeModifier = 0;
	public float rateOfFireModifier = 0;
	public float reloadModifier = 0;
	public float extraRateOfFireModifier = 0;
	public float extraReloadModifier = 0;

	[Header("Additional turret options")]
	[Tooltip("Forces the turret to fire the entire clip upon detection, the turret must have reload time")]
	public bool fireTillEmptyClip = false;

	/// <summary>
	/// Aim sets this when fireTillEmptyClip is on, and Reload clears it; while it is set, the tower
	/// keeps firing without calling Aim.
	/// </summary>
	bool firingTillEmpty = false;
	[Tooltip("Forces the turret to fire regardless of detedtion")]
	public bool forceFire = false;
	[Tooltip("Used for debug only, does not affect result of code")]
	public bool enemyInRange = false;
	[Tooltip("Used on walls only")]
	public bool hasLowLifeState = false;
	public bool trap;
	public bool facingRight = true;
	public bool unparentBulletOnFire = false;

	[Header("Effects")]
	public GameObject effectOnAppear;
	public GameObject effectOnDeath;
	bool effectOnDeathSpawned;

	int currentBullets;
	float chargeupCountdown;
	bool charging;
	float recoilCountdown;
	float reloadCountdown;
	/// <summary>
	/// The closest actor chosen by the latest Aim; Fire sends a homing shot at it while it is still
	/// active.
	/// </summary>
	Actor target;

	/// <summary>
	/// RefreshFinalValues computes these from the base stats and modifiers; the ranges are in world
	/// units, not grid squares.
	/// </summary>
	float finalDamage;
	float finalDetectionRange;
	float finalFiringRange;
	float finalRateOfFire;
	float finalChargeupTime;
	float finalReloadTime;

	/// <summary>
	/// The HP seen on the previous UpdateMe, compared with the current HP to detect hits.
	/// </summary>
	float currentHealth;
	/// <summary>
	/// Projectiles made by this tower; GetAvailableProjectile reuses inactive ones and adds new
	/// ones as needed.
	/// </summary>
	List<Projectile> projectilePool;

	public bool turretShortCircuitEffect;
	GameObject damageEffect1;
	GameObject damageEffect2;

	private void Awake() {
		actor = GetComponent<Actor>();
		projectilePool = new List<Projectile>();
		towerAnimations = GetComponent<TowerAnimations>();
		towerSoundEffects = GetComponentInChildren<TowerSoundEffects>();
		if(projectile != null) {
			projectileComponent = projectile.GetComponent<Projectile>();
		}
	}

	void Start() {
		chargeupCountdown = 0;
		charging = false;
		// Starts with a full clip and no charge-up, so the first shot waits only on Aim.
		currentBullets = clipSize;
		// The final values must exist before the first FixedUpdateMe, which reads them for range,
		// recoil and charge-up.
		RefreshFinalValues();

		// Pre-placed towers register themselves here, with a flag saying whether they supply
		// energy.
		if(prePlaced) {
			if(energyGiven > 0) {
				ConstructionGrid.instance.AddToConstructionGrid(this, actor.gridCoords, true);
			} else {
				ConstructionGrid.instance.AddToConstructionGrid(this, actor.gridCoords, false);
			}
		}

		if(towerSoundEffects != null) {
			towerSoundEffects.PlayAudio(TowerBasicActions.build);
		}
		if(towerAnimations != null) {
			towerAnimations.PlayBuild();
		}

		currentHealth = actor.HP;
		actor.currentState = Global.ActorStates.state_normal;
		TrackerTowerBehaviour.instance.AddTower(this);
		started = true;

		if(detectionArea != null) {
			detectionArea.owningFaction = actor.faction;
		}
	}

	/// <summary>
	/// Set once Start has added the tower to the tracker, so OnEnable adds it again only on later
	/// re-enables, not on the first enable that comes before Start.
	/// </summary>
	bool started;

	void OnEnable() {
		if(started) {
			TrackerTowerBehaviour.instance.AddTower(this);
		}
	}

	/// <summary>
	/// run flips on each FixedUpdateMe call, so only every second call does any work; runMultiply
	/// doubles the elapsed time on those calls so the countdowns still fall at full speed.
	/// </summary>
	bool run = false;
	float runMultiply = 2.0f;

	public void FixedUpdateMe() {
		run = !run;
		if(!run) {
			return;
		}
		if(GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused() || GeneralGameController.instance.IsRealTimePause()) {
			return;
		}
		if(GeneralGameController.instance.victory || GeneralGameController.instance.gameOver) {
			return;
		}

		// Reads as (needs energy and is not connected) or is under EMP, so an EMP cuts power even
		// for towers that use none.
		if(energyUse > 0 && !CheckEnergyConnection() || actor.status_emp) {
			if(energized) {
				if(towerAnimations != null) {
					towerAnimations.PlayUnenergized();
				}
				energized = false;
			}
		} else {
			if(!energized) {
				if(!actor.status_emp) {
					if(towerAnimations != null) {
						towerAnimations.PlayEnergized();
					}
				}
			}
			energized = true;
		}
		// Each nested gate waits on one thing in turn: the reload timer, then the recoil timer,
		// then ammo, then a reason to fire, then charge-up.
		if(actor.currentState == Global.ActorStates.state_normal) {
			if(energized) {
				if(projectile != null) {
					if(reloadCountdown <= 0) {
						if(recoilCountdown <= 0) {
							if(currentBullets > 0 || currentBullets == -1) {
								// The conditions short-circuit, so Aim runs only when the tower is
								// not emptying a clip, not forced and not charging; a charge-up
								// that has started finishes even if the target has left.
								if(firingTillEmpty || forceFire || Aim() || charging) {
									if(ChargeUp()) {
										Fire();
									}
								}
							} else {
								// An empty clip reloads here, and later shots wait until
								// reloadCountdown runs out.
								Reload();
							}
						} else {
							recoilCountdown -= Time.deltaTime * runMultiply;
						}
					} else {
						reloadCountdown -= Time.deltaTime * runMultiply;
					}
				}
			}
		}
	}

	/// <summary>
	/// Once the tower is destroyed and checkDestroyedFailsafe is on, the failsafe removes the
	/// GameObject after destroyedFailsafeTime seconds of unpaused time.
	/// </summary>
	bool destroyed = false;
	bool destroyedFailsafe = false;
	public bool checkDestroyedFailsafe = true;
	float destroyedFailsafeTimeCounter;
	float destroyedFailsafeTime = 2;

	public void UpdateMe() {
		if(GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused() || GeneralGameController.instance.IsRealTimePause()) {
			return;
		}
		if(GeneralGameController.instance.victory || GeneralGameController.instance.gameOver) {
			return;
		}

		// While the failsafe counts, the method returns here, so nothing below runs any more,
		// including the revival check.
		if(destroyedFailsafe) {
			destroyedFailsafeTimeCounter += Time.deltaTime;
			if(destroyedFailsafeTimeCounter > destroyedFailsafeTime) {
				Destroy(this.gameObject);
			}
			return;
		}

		if(!destroyed) {
			// Runs once per death because destroyed is set first, so the grid removal, destroyed
			// animation and death effect do not repeat.
			if(actor.HP <= 0) {
				destroyed = true;
				if(!unregistered) {
					ConstructionGrid.instance.UnregisterFromConstructionGrid(actor.gridCoords);
				}

				if(towerAnimations != null) {
					towerAnimations.PlayDestroyed();
				}

				if(effectOnDeath != null && effectOnDeathSpawned == false) {
					GenerateEffect(effectOnDeath);
					effectOnDeathSpawned = true;
				}

				if(checkDestroyedFailsafe) {
					destroyedFailsafe = true;
				}
			} else {
				// Any HP change since the last call counts. A drop plays the hit animation, and
				// towers with a low-life state pick their idle pose, but not during recoil or
				// reload.
				if(currentHealth != actor.HP) {
					if(currentHealth > actor.HP) {
						if(towerAnimations != null) {
							towerAnimations.PlayGetHit();
						}
					}

					if(hasLowLifeState) {
						if(towerAnimations != null && recoilCountdown <= 0 && reloadCountdown <= 0) {
							if(currentHealth < actor.MaxHP * Global.actor_lowHealth) {
								towerAnimations.PlayIdleLowLife();
							} else {
								towerAnimations.PlayIdle();
							}
						}
					}
				}
			}
		}

		// Brings back actors that keep their object on death once they have HP again; this is
		// reachable only when the failsafe was not armed.
		if(actor.doNotDisappearOnDeath && destroyed && actor.HP > 0) {
			destroyed = false;
			if(towerAnimations != null) {
				towerAnimations.PlayBuild();
			}
		}

		// Each damage effect is fetched once while HP is below 80% of max; the null checks stop a
		// new one being fetched every call.
		if(turretShortCircuitEffect) {
			if(damageEffect1 == null && actor.HP / actor.MaxHP < 0.8f) {
				damageEffect1 = EffectsPool.instance.GetShortCircuitEffect(transform);
			}
			if(damageEffect2 == null && actor.HP / actor.MaxHP < 0.8f) {
				damageEffect2 = EffectsPool.instance.GetSmokeEffect(transform);
			}
		}

		currentHealth = actor.HP;
	}

	bool CheckEnergyConnection() {
		if(ConstructionGrid.instance.CheckEnergyGrid(actor.gridCoords)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Mirrors the tower model on x; if both flags are true, right wins because it is applied last.
	/// </summary>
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

	/// <summary>
	/// Grid coordinates of the last actor or terrain tile hit by a ray; Fire drops shots that have
	/// no target while this is still zero.
	/// </summary>
	public Vector2 targetCoords { get; set; }

	public float maxRange { get; set; }

	/// <summary>
	/// Returns whether anything worth shooting is in range, and as it goes it clears and refills
	/// target and updates targetCoords.
	/// </summary>
	bool Aim() {
		//for detection we do raycast but there are several types of detection
		bool canFire = false;
		if(detectionRange != 0) {
			RaycastHit[] rayhit;
			RaycastHit[] rayhitTop = null;
			RaycastHit[] rayhitBottom = null;
			RaycastHit[] rayhitTop2 = null;
			RaycastHit[] rayhitBottom2 = null;

			target = null;
			// Rays start one unit above the tower, or 0.2 units above it for parabolic
			// projectiles.
			Vector3 position = transform.position + Vector3.up;
			if(projectileComponent != null && projectileComponent.movementType == Projectile.projectileMovement.parabolic) {
				position = transform.position + Vector3.up * 0.2f;
			}

			if(facingRight) {
				rayhit = Physics.RaycastAll(position, Vector3.right, finalDetectionRange, mask, QueryTriggerInteraction.Ignore);

				// Extra lanes are parallel rays shifted along z by one grid square height: triple
				// adds one lane on each side, quintuple adds two.
				if(detectionLanes == detectionTypes.tripleLane) {
					rayhitTop = Physics.RaycastAll(position + Vector3.forward * GridSystem.instance.squareSize.y, Vector3.right, finalDetectionRange, mask, QueryTriggerInteraction.Ignore);
					rayhitBottom = Physics.RaycastAll(position + Vector3.back * GridSystem.instance.squareSize.y, Vector3.right, finalDetectionRange, mask, QueryTriggerInteraction.Ignore);
				} else if(detectionLanes == detectionTypes.quintupleLane) {
					rayhitTop = Physics.RaycastAll(position + Vector3.forward * GridSystem.instance.squareSize.y, Vector3.right, finalDetectionRange, mask, QueryTriggerInteraction.Ignore);
					rayhitBottom = Physics.RaycastAll(position + Vector3.back * GridSystem.instance.squareSize.y, Vector3.right, finalDetectionRange, mask, QueryTriggerInteraction.Ignore);
					rayhitTop2 = Physics.RaycastAll(position + Vector3.forward * GridSystem.instance.squareSize.y * 2, Vector3.right, finalDetectionRange, mask, QueryTriggerInteraction.Ignore);
					rayhitBottom2 = Physics.RaycastAll(position + Vector3.back * GridSystem.instance.squareSize.y * 2, Vector3.right, finalDetectionRange, mask, QueryTriggerInteraction.Ignore);
				}
			} else {
				rayhit = Physics.RaycastAll(position, Vector3.left, finalDetectionRange, mask, QueryTriggerInteraction.Ignore);

				if(detectionLanes == detectionTypes.tripleLane) {
					rayhitTop = Physics.RaycastAll(position + Vector3.forward * GridSystem.instance.squareSize.y, Vector3.left, finalDetectionRange, mask, QueryTriggerInteraction.Ignore);
					rayhitBottom = Physics.RaycastAll(position + Vector3.back * GridSystem.instance.squareSize.y, Vector3.left, finalDetectionRange, mask, QueryTriggerInteraction.Ignore);
				} else if(detectionLanes == detectionTypes.quintupleLane) {
					rayhitTop = Physics.RaycastAll(position + Vector3.forward * GridSystem.instance.squareSize.y, Vector3.left, finalDetectionRange, mask, QueryTriggerInteraction.Ignore);
					rayhitBottom = Physics.RaycastAll(position + Vector3.back * GridSystem.instance.squareSize.y, Vector3.left, finalDetectionRange, mask, QueryTriggerInteraction.Ignore);
					rayhitTop2 = Physics.RaycastAll(position + Vector3.forward * GridSystem.instance.squareSize.y * 2, Vector3.left, finalDetectionRange, mask, QueryTriggerInteraction.Ignore);
					rayhitBottom2 = Physics.RaycastAll(position + Vector3.back * GridSystem.instance.squareSize.y * 2, Vector3.left, finalDetectionRange, mask, QueryTriggerInteraction.Ignore);
				}
			}

			// The centre lane is checked first, and the side lanes only while nothing has been
			// found, so a hit in the centre leaves the outer lanes unscanned.
			canFire = RaycastAimCheck(rayhit);
			if(rayhitTop != null) {
				if(!canFire) {
					canFire = RaycastAimCheck(rayhitTop);
				}
				if(!canFire) {
					canFire = RaycastAimCheck(rayhitBottom);
				}
			}
			if(rayhitTop2 != null) {
				if(!canFire) {
					canFire = RaycastAimCheck(rayhitTop2);
				}
				if(!canFire) {
					canFire = RaycastAimCheck(rayhitBottom2);
				}
			}

			enemyInRange = canFire;
			if(canFire) {
				if(fireTillEmptyClip) {
					firingTillEmpty = true;
				}
			}
		} else if(detectionArea != null) {
			if(detectionArea.detectedActors.Count > 0) {
				canFire = true;
				target = detectionArea.detectedActors[Random.Range(0, detectionArea.detectedActors.Count)];
			}
		}

		return canFire;
	}

	/// <summary>
	/// Returns true once the charge-up countdown has run out; otherwise it counts down and sets
	/// charging, which keeps FixedUpdateMe calling it until the shot fires.
	/// </summary>
	bool ChargeUp() {
		//wheter tower is in chargeup state or not
		if(chargeupCountdown <= 0) {
			charging = false;
			return true;
		} else {
			chargeupCountdown -= Time.deltaTime * runMultiply;
			charging = true;

			if(towerAnimations != null) {
				towerAnimations.PlayCharge();
			}
		}
		return false;
	}

	/// <summary>
	/// Scans one ray's hits in array order, skipping allies and intangible or unaimable actors; the
	/// first other actor ends the scan. That actor counts only if its resistance to this tower's
	/// damage type is at most 1.0, yet a more resistant actor still ends the scan and hides
	/// anything after it.
	/// </summary>
	bool RaycastAimCheck(RaycastHit[] check) {
		bool returnValue = false;

		for(int i = 0; i < check.Length; i++) {
			RaycastHit hit = check[i];
			Actor tower = hit.transform.GetComponentInParent<Actor>();
			TerrainStateManager terrainChecker = hit.transform.gameObject.GetComponent<TerrainStateManager>();

			if(tower != null) {
				// Actors of the same non-neutral faction are skipped, except that water towers
				// will aim at allies that are burning or poisoned.
				if(tower.faction == actor.faction && tower.faction != Global.Factions.neutral && actor.faction != Global.Factions.neutral
					&& !(damageType == Global.DamageType.water && (tower.status_burning || tower.status_poison))
					|| tower.intangible || tower.cannotBeAimedAt) {
					continue;
				}

				switch(damageType) {
					case Global.DamageType.normal: { if(tower.resistance_physical <= 1.0f) { returnValue = true; CheckClosestTarget(tower); } break; }
					case Global.DamageType.fire: { if(tower.resistance_fire <= 1.0f) { returnValue = true; CheckClosestTarget(tower); } break; }
					case Global.DamageType.electric: { if(tower.resistance_electric <= 1.0f) { returnValue = true; CheckClosestTarget(tower); } break; }
					case Global.DamageType.water: { if(tower.resistance_water <= 1.0f) { returnValue = true; CheckClosestTarget(tower); } break; }
					case Global.DamageType.ice: { if(tower.resistance_ice <= 1.0f) { returnValue = true; CheckClosestTarget(tower); } break; }
					case Global.DamageType.poison: { if(tower.resistance_poison <= 1.0f) { returnValue = true; CheckClosestTarget(tower); } break; }
					case Global.DamageType.siege: { if(tower.resistance_physical <= 1.0f) { returnValue = true; CheckClosestTarget(tower); } break; }
				}

				// targetCoords takes the first actor's coordinates even when it is too resistant
				// to count as a target.
				targetCoords = tower.gridCoords;
				break;
			}

			// Water towers also aim at terrain tiles that are burning or poisoned.
			if(terrainChecker != null) {
				if(damageType == Global.DamageType.water) {
					if(terrainChecker.terrainState == TerrainStates.burning || terrainChecker.terrainState == TerrainStates.poison) {
						returnValue = true;
						targetCoords = terrainChecker.gridCoords;
						break;
					}
				}
			}
		}

		return returnValue;
	}

	/// <summary>
	/// Keeps whichever of the current and new target is nearer the tower; since Aim resets target
	/// first, this picks the closest actor across the lanes scanned in one call.
	/// </summary>
	void CheckClosestTarget(Actor tentative) {
		if(target == null) {
			target = tentative;
		} else {
			if(Vector3.Distance(transform.position, target.transform.position) > Vector3.Distance(transform.position, tentative.transform.position)) {
				target = tentative;
			}
		}
	}

	void CheckClosestTarget(TerrainStateManager tsm) {
	}

	/// <summary>
	/// Sets up a pooled projectile while it is inactive and activates it last. A target that is
	/// still active gets a homing shot with finalDamage; otherwise the shot flies straight up to
	/// finalFiringRange.
	/// </summary>
	void Fire() {
		Projectile p = GetAvailableProjectile();
		p.gameObject.SetActive(false);
		p.transform.position = firingSource.position;
		p.targetCoords = Vector2.one * -1;
		if(facingRight) {
			p.direction = Vector3.right;
			p.FaceRight();
		} else {
			p.direction = Vector3.left;
			p.FaceLeft();
		}

		if(target != null && target.gameObject.activeInHierarchy) {
			p.SetValues(actor.faction, finalDamage, damageType, finalFiringRange, projectileTravelSpeed, target);
		} else {
			// With no target and targetCoords still zero, the shot is dropped: the projectile
			// stays inactive and no bullet, recoil or charge-up is spent.
			if(targetCoords == Vector2.zero) {
				return;
			}
			p.maxRange = finalFiringRange;
			p.SetValues(actor.faction, damage, damageType, finalFiringRange, projectileTravelSpeed);
		}

		if(unparentBulletOnFire) {
			p.transform.SetParent(null);
		}

		p.gameObject.SetActive(true);

		if(currentBullets > 0) {
			currentBullets--;
		}
		if(towerAnimations != null) {
			towerAnimations.PlayFire();
		}
		if(towerSoundEffects != null) {
			towerSoundEffects.PlayAudio(TowerBasicActions.fire);
		}

		// Charge-up restarts here, so every shot after the first charges again before firing.
		recoilCountdown = 1 / finalRateOfFire;
		chargeupCountdown = finalChargeupTime;
	}

	/// <summary>
	/// Refills the clip and ends fire-till-empty; the reload wait, animation and sound apply only
	/// to positive clip sizes.
	/// </summary>
	void Reload() {
		currentBullets = clipSize;
		firingTillEmpty = false;
		if(currentBullets > 0) {

			reloadCountdown = finalReloadTime;

			if(towerAnimations != null) {
				towerAnimations.PlayReload();
			}

			if(towerSoundEffects != null) {
				towerSoundEffects.PlayAudio(TowerBasicActions.reload);
			}
		}
	}

	/// <summary>
	/// Purges destroyed projectiles, then reuses the last inactive one in the list. Only when none
	/// is inactive does it create a new one, parented to the tower and given its faction.
	/// </summary>
	Projectile GetAvailableProjectile() {
		Projectile p;
		for(int i = projectilePool.Count - 1; i >= 0; i--) {
			if(projectilePool[i] == null) {
				projectilePool.RemoveAt(i);
			}
		}

		p = null;
		for(int i = 0; i < projectilePool.Count; i++) {
			if(projectilePool[i].gameObject.activeInHierarchy == false) {
				p = projectilePool[i];
			}
		}

		if(p == null) { //Failed to find available projectile, so create a new one
			GameObject g = Instantiate(projectile);
			g.transform.parent = this.transform;
			p = g.GetComponent<Projectile>();
			p.faction = actor.faction;
			projectilePool.Add(p);
		}

		return p;
	}

	public float external_damageModifier { get; set; }

	public int external_rangeModifier { get; set; }

	public float external_rateOfFireModifier { get; set; }

	public float external_reloadModifier { get; set; }

	//used for example with amplifiers
	public void SetModifiers(float dmg, int range, float rof, float reload) {
		// Modifiers add up, so a source removes its effect by passing negative values; for
		// example, two calls with dmg 0.5 give 1.0, which doubles damage.
		external_damageModifier += dmg;
		external_rangeModifier += range;
		external_rateOfFireModifier += rof;
		external_reloadModifier += reload;
		RefreshFinalValues();
	}

	public void RefreshFinalValues() {
		// Example: damage 10 with modifier 0.25 gives 12.5; a detection range of 3 plus 1, on
		// squares 2 units wide, gives 8 units.
		finalDamage = damage * (1 + external_damageModifier);
		finalDetectionRange = (detectionRange + external_rangeModifier) * GridSystem.instance.squareSize.x;
		finalFiringRange = (firingRange + external_rangeModifier) * GridSystem.instance.squareSize.x;
		// Rate 1 with modifiers 0.5 and 0 gives 1.5 shots per second, and a 0.3 s charge-up
		// shrinks to 0.2 s. Reload modifiers multiply, so positive values lengthen the reload.
		finalRateOfFire = rateOfFire * (1 + external_rateOfFireModifier) * (1 + extraRateOfFireModifier);
		finalChargeupTime = chargeupTime / (1f + external_rateOfFireModifier);
		finalReloadTime = reloadTime * (1 + external_reloadModifier) * (1 + extraReloadModifier);
	}

	public float GetTowerDamage() {
		return finalDamage;
	}

	public float GetTowerDetectionRange() {
		return finalDetectionRange;
	}

	public float GetTowerRateOfFire() {
		return finalRateOfFire;
	}

	/// <summary>
	/// Takes an effect from the pool, mirrored on x when the tower faces left, places it on the
	/// tower and activates it.
	/// </summary>
	void GenerateEffect(GameObject effect) {
		GameObject g = null;

		if(facingRight) {
			g = EffectsPool.instance.GetEffect(effect, Vector3.one, this.transform);
		} else {
			g = EffectsPool.instance.GetEffect(effect, new Vector3(-1, 1, 1), this.transform);
		}

		g.transform.position = this.transform.position;
		g.SetActive(true);
	}
}
