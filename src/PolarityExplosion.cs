using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pulls a positive and a negative actor together on contact. It then drives them apart over
/// timeToDetonate physics steps until they detonate.
/// </summary>
public class PolarityExplosion : MonoBehaviour {
	public Polarity polarity;
	public int timeToDetonate = 60;
	private float violence = 2;
	private int effectCount = 2;
	private EaseTransition ease = EaseTransition.QuadraticEaseIn;
	public GameObject explosion;
	public LineRendererLightning polarityEffect;

	private Actor actor;
	private ActorCharacterBehaviour characterBehaviour;
	private AnimationHandler animationHandler;

	private PolarityExplosion linkedPolarity;
	private Actor linkedActor;
	private int detonationCountdown;
	private bool detonated;

	private float perc;
	private float xContact;
	private float xLimit;
	List<LineRendererLightning> polarityLightnings;

	private void Awake() {
		actor = GetComponent<Actor>();
		characterBehaviour = GetComponent<ActorCharacterBehaviour>();
		animationHandler = GetComponent<AnimationHandler>();
		polarityLightnings = new List<LineRendererLightning>();
	}

	private void FixedUpdate() {
		if (linkedPolarity != null && !detonated) {
			for (int i = 0; i < polarityLightnings.Count; i++) {
				polarityLightnings[i].transform.localPosition = Vector3.up * Random.Range(-0.5f, 0.5f) + Vector3.right * Random.Range(-0.5f, 0.5f);
				polarityLightnings[i].endPoint = linkedPolarity.transform.position + Vector3.up * Random.Range(-0.5f, 0.5f) + Vector3.right * Random.Range(-0.5f, 0.5f);
			}
			// perc runs from 0 to 1 over the countdown. For example, step 30 of 60 gives 0.5
			// before easing.
			perc = (float) detonationCountdown / (float) timeToDetonate;
			perc = Easing.Ease(perc, ease);
			// sin(perc·π) starts at 0, peaks at 1 when perc is 0.5 and returns to 0. The actor
			// goes from the contact point out to xLimit and back.
			float distPerc = Mathf.Sin(perc*Mathf.PI);
			transform.position = Vector3.Lerp(new Vector3(xContact, transform.position.y, transform.position.z), new Vector3(xLimit, transform.position.y, transform.position.z), distPerc);
			if (polarity == Polarity.positive) {
				characterBehaviour.FaceRight();
				// After easing, the first half of the swing plays the run animation and the second
				// half plays knockback.
				if (perc < .5f) {
					animationHandler.PlayRun();
				}
				else {
					animationHandler.PlayKnockedback_Up();
				}
			}
			else {
				characterBehaviour.FaceLeft();
				if (perc < .5f) {
					animationHandler.PlayRun();
				}
				else {
					animationHandler.PlayKnockedback_Up();
				}
			}
			detonationCountdown += 1;
			if (detonationCountdown >= timeToDetonate) {
				// Only the positive side spawns the explosion, so a linked pair produces exactly
				// one.
				if (polarity == Polarity.positive)
					Instantiate(explosion, transform.position, Quaternion.identity);
				actor.disapearOnDeath = true;
				detonated = true;
			}
		}
		// If the partner dies mid-link, the link is dropped and the lightning is hidden.
		// FixedUpdate then stops moving this actor.
		if (linkedActor != null && linkedActor.HP <= 0f) {
			linkedActor = null;
			linkedPolarity = null;
			for (int i = 0; i < polarityLightnings.Count; i++) {
				polarityLightnings[i].gameObject.SetActive(false);
			}
		}
		if (actor.HP <= 0f) {
			for (int i = 0; i < polarityLightnings.Count; i++) {
				polarityLightnings[i].gameObject.SetActive(false);
			}
		}
	}

	private void OnTriggerEnter(Collider other) {
		if (linkedPolarity == null) {
			PolarityExplosion p = other.gameObject.GetComponent<PolarityExplosion>();
			if (p != null) {
				linkedActor = other.gameObject.GetComponent<Actor>();
				// A dead partner cannot start a link.
				if (linkedActor != null && linkedActor.HP <= 0) {
					linkedActor = null;
					return;
				}
				if (polarity == Polarity.positive && p.polarity == Polarity.negative || polarity == Polarity.negative && p.polarity == Polarity.positive){
					// The partner is already bound to a third actor, so this one is ignored.
					if (p.linkedPolarity != null && p.linkedPolarity != this) {
						return;
					}
					linkedPolarity = p;
					actor.SetState(Global.ActorStates.state_hitStun);
					// The extra step keeps the actor in hit stun until the countdown has reached
					// timeToDetonate.
					actor.hitStun = timeToDetonate + 1;
					// The contact point is the midpoint of the two actors' x positions.
					xContact = Mathf.Lerp(transform.position.x, other.transform.position.x, .5f);
					if (polarity == Polarity.positive) {
						// Only the positive side snaps both actors to the midpoint. It then swings
						// toward +violence, while the negative side swings toward −violence.
						transform.position = new Vector3(xContact, transform.position.y, transform.position.z);
						other.transform.position = new Vector3(xContact, other.transform.position.y, other.transform.position.z);
						xLimit = xContact + violence;
					}
					else {
						xLimit = xContact - violence;
					}
					// Lightning objects are created only up to effectCount and reused on later
					// links.
					if (polarityLightnings.Count < effectCount) {
						for (int i = polarityLightnings.Count; i < effectCount; i++) {
							LineRendererLightning temp = Instantiate(polarityEffect, transform);
							temp.endPoint = p.transform.position;
							polarityLightnings.Add(temp);
						}
					}
					for (int i = 0; i < polarityLightnings.Count; i++) {
						polarityLightnings[i].gameObject.SetActive(true);
					}
				}
			}
		}
	}
}
