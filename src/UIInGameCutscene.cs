/*
 * Runs the cutscene letterbox overlays and the hold-to-skip control as a state machine polled in
 * Update while active is true. StartCutscene slides the overlays in, makes the players
 * invulnerable and hides the general UI. EndCutscene slides them out and undoes both. A skip first
 * fills the skip bar, then sets skipIn, then skipIn plus skipOut, then skipOut alone. These steps
 * fade a black overlay in, cancel dialogue and restore the UI, play the skip sound, and fade the
 * overlay out before closing the canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using FMODUnity;

public class UIInGameCutscene : MonoBehaviour {
	public static UIInGameCutscene instance;
	
	public GameObject canvas;

	public float showSkipTime = 2.0f;
	public float showSkipSignTime = 5.0f;
	float hideSkipSignTime = 0.1f;
	public float skipTime = 0.4f;
	
	[Header("Overlays")]
	public Image topOverlay;
	public Image bottomOverlay;
	
	Vector3 oriTopPos;
	Vector3 oriBottomPos;
	
	public float cutsceneTransitionTime;
	float cutsceneTransitionTimeCounter;
	public EaseTransition easeTransition;
	
	[Header("Skip")]
	public Image skipOverlay;
	public GameObject skipContainer;
	public Image skipFill;
	public float skipFillTime;
	float skipFillTimeCounter;
	
	public GameObject activateOnSkip;
	public GameObject activateImmediatlyOnSkip;
	
	float showSkipTimeCounter;
	float showSkipSignTimeCounter;
	float hideSkipSignTimeCounter;
	
	public bool intro;
	public bool outro;
	
	public bool skipIn;
	public bool skipOut;
	public bool skipSkip;
	float skipTimeCounter;
	
	bool skipShown;
	float perc;
	
	public bool active;
	
	[EventRef]
	public string sfx_onSkip;
	
	void Awake() {
		instance = this;
	}
	
	void OnEnable() {
		// Parks both bars one overlay-height off screen. Both use the top overlay's height, and
		// these become the resting positions that the intro and outro lerp from and to.
		topOverlay.rectTransform.anchoredPosition = Vector3.up * topOverlay.rectTransform.sizeDelta.y;
		bottomOverlay.rectTransform.anchoredPosition = Vector3.down * topOverlay.rectTransform.sizeDelta.y;
		
		oriTopPos = topOverlay.rectTransform.localPosition;
		oriBottomPos = bottomOverlay.rectTransform.localPosition;
	}
	
	void Update() {
		if (active) {
			if (intro) {
				MoveIntro();
			}
			
			if (outro) {
				MoveOutro();
			}
			
			// The two skip flags encode the phase: fade in, then the sound step, then fade out.
			// Neither flag set means no skip is in progress.
			if (skipIn && !skipOut) {
				SkipIntro();
			} else if (skipIn && skipOut) {
				SkippingStuff();
			} else if (!skipIn && skipOut) {
				SkipOutro();
			}
			
			// The skip sign appears after showSkipTime seconds of cutscene, or sooner on any
			// button press further below.
			if (showSkipTimeCounter < showSkipTime) {
				showSkipTimeCounter += Time.deltaTime;
				
				if (showSkipTimeCounter >= showSkipTime) {
					ShowSkip();
				}
			}
			
			// The fill only grows while the cancel button is held and never drains on release. For
			// example, with skipFillTime 1, holding for 0.5 s leaves the bar half full.
			if (!skipIn && !skipOut && skipShown) {
				if (InputBuffer.instance.numPlayers == 1) {
					// Adds time on every frame the cancel button is held, so the fill grows
					// while the button is held.
					if (InputBuffer.instance.rewiredInput.GetButton("UICancel")) {
						skipFillTimeCounter += Time.deltaTime;
					}
				} else {
					// Each player holding cancel adds their own frame time, so two players holding
					// it fill the bar twice as fast.
					for (int i = 0; i < InputBuffer.instance.playerInput.Count; i++) {
						if (InputBuffer.instance.playerInput[i].GetButton("UICancel")) {
							skipFillTimeCounter += Time.deltaTime;
						}
					}
				}
				
				FillSkipfill();
			}
			
			if (InputBuffer.instance.numPlayers == 1) {
				if (InputBuffer.instance.rewiredInput.GetAnyButtonDown()) {
					ShowSkip();
				}
			} else {
				for (int i = 0; i < InputBuffer.instance.playerInput.Count; i++) {
					if (InputBuffer.instance.playerInput[i].GetAnyButtonDown())
						ShowSkip();
				}
			}
		}
	}
	
	void MoveIntro() {
		cutsceneTransitionTimeCounter += Time.deltaTime;
		
		// The counter is normalised by cutsceneTransitionTime and then shaped by the chosen ease
		// before it drives the lerp.
		perc = Easing.Ease(cutsceneTransitionTimeCounter / cutsceneTransitionTime, easeTransition);
		
		topOverlay.rectTransform.anchoredPosition = Vector3.Lerp(oriTopPos, Vector3.zero, perc);
		bottomOverlay.rectTransform.anchoredPosition = Vector3.Lerp(oriBottomPos, Vector3.zero, perc);
		
		// On completion the bars snap to their exact ends and the counter resets so the outro
		// starts from zero.
		if (perc >= 1) {
			topOverlay.rectTransform.anchoredPosition = Vector3.zero;
			bottomOverlay.rectTransform.anchoredPosition = Vector3.zero;
			
			cutsceneTransitionTimeCounter = 0;
			
			intro = false;
		}
	}
	
	void MoveOutro() {
		cutsceneTransitionTimeCounter += Time.deltaTime;
		
		perc = Easing.Ease(cutsceneTransitionTimeCounter / cutsceneTransitionTime, easeTransition);
		
		topOverlay.rectTransform.anchoredPosition = Vector3.Lerp(Vector3.zero, oriTopPos, perc);
		bottomOverlay.rectTransform.anchoredPosition = Vector3.Lerp(Vector3.zero, oriBottomPos, perc);
		
		if (perc >= 1) {
			topOverlay.rectTransform.anchoredPosition = oriTopPos;
			bottomOverlay.rectTransform.anchoredPosition = oriBottomPos;
			
			cutsceneTransitionTimeCounter = 0;
			
			outro = false;
			active = false;
			
			canvas.SetActive(false);
		}
	}
	
	void FillSkipfill() {
		if (skipFill != null) {
			skipFill.fillAmount = skipFillTimeCounter / skipFillTime;
			
			// With skipSkip off, a full bar starts the overlay fade-in from transparent. With it
			// on, only activateOnSkip is switched on, and that repeats each frame the bar stays
			// full.
			if (skipFill.fillAmount >= 1) {
				if (!skipSkip) {
					skipIn = true;
					skipOut = false;
					skipTimeCounter = 0;
					skipOverlay.gameObject.SetActive(true);
					skipOverlay.color = new Color(skipOverlay.color.r, skipOverlay.color.g, skipOverlay.color.b, 0);
					
					if (activateImmediatlyOnSkip != null) {
						activateImmediatlyOnSkip.gameObject.SetActive(true);
					}
				} else {
					if (activateOnSkip != null) {
						activateOnSkip.gameObject.SetActive(true);
					}
				}
			}
		}
	}
	
	void SkipIntro() {
		skipTimeCounter += Time.deltaTime;
		
		perc = skipTimeCounter / skipTime;
		
		skipOverlay.color = new Color(skipOverlay.color.r, skipOverlay.color.g, skipOverlay.color.b, perc);
		
		// At full opacity the scene is hidden, so the overlays are reset, dialogue is cancelled
		// and the UI and the player's vulnerability are restored. skipTimeCounter is not reset
		// here.
		if (perc >= 1) {
			skipOverlay.color = new Color(skipOverlay.color.r, skipOverlay.color.g, skipOverlay.color.b, 1);
			
			skipFillTimeCounter = 0;
			
			skipOut = true;
			
			topOverlay.rectTransform.anchoredPosition = oriTopPos;
			bottomOverlay.rectTransform.anchoredPosition = oriBottomPos;
			
			if (GeneralUI.instance != null) {
				GeneralUI.instance.ShowUI();
			}
			if (DialogueUI.instance != null) {
				DialogueUI.instance.CancelAllDialogue();
			}
			
			if (activateOnSkip != null) {
				activateOnSkip.gameObject.SetActive(true);
			}
			
			if (Player.instance != null)
				Player.instance.actor.invulnerable = false;
		}
	}
	
	// for outros so sfx go off at the right time
	void SkippingStuff() {
		skipTimeCounter += Time.deltaTime;
		
		// skipTimeCounter is still at or above skipTime from SkipIntro, so this step finishes on
		// its first frame.
		perc = skipTimeCounter / skipTime;
		
		// skipTimeCounter is reset here, so SkipOutro starts its fade-out from the beginning.
		if (perc >= 1) {
			skipFillTimeCounter = 0;
			skipTimeCounter = 0;
			
			skipIn = false;
			
			SoundEffectsHandler.instance.Play2DSfx(sfx_onSkip);
		}
	}
	
	void SkipOutro() {
		skipTimeCounter += Time.deltaTime;
		
		perc = skipTimeCounter / skipTime;
		
		skipOverlay.color = new Color(skipOverlay.color.r, skipOverlay.color.g, skipOverlay.color.b, 1 - perc);
		
		// Ends the whole cutscene directly, without playing the outro slide.
		if (perc >= 1) {
			skipOverlay.color = new Color(skipOverlay.color.r, skipOverlay.color.g, skipOverlay.color.b, 0);
			
			skipFillTimeCounter = 0;
			
			skipOut = false;
			intro = false;
			outro = false;
			active = false;
			
			canvas.SetActive(false);
		}
	}
	
	void ShowSkip() {
		skipContainer.SetActive(true);
		showSkipSignTimeCounter = showSkipSignTime;
		hideSkipSignTimeCounter = 0;
		skipShown = true;
	}
	
	void HideSkip() {
		// Shrinks the skip sign from full size to nothing over hideSkipSignTime, then turns it
		// off.
		hideSkipSignTimeCounter += Time.deltaTime;
		
		float perc = hideSkipSignTimeCounter / hideSkipSignTime;
		
		skipContainer.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, perc);
		
		if (perc >= 1) {
			skipShown = false;
			skipContainer.SetActive(false);
		}
	}
	
	public void StartCutscene() {
		intro = true;
		outro = false;
		cutsceneTransitionTimeCounter = 0;
		
		canvas.SetActive(true);
		active = true;
		
		skipOverlay.gameObject.SetActive(false);
		
		// if Player already exists
		if (Player.instance != null) {
			// Players are cleared of statuses and made invulnerable for the duration. Multiplayer
			// players are handled only when Player.instance exists.
			Player.instance.actor.ClearAllStatus();
			Player.instance.actor.invulnerable = true;
			
			if (MultiplayerController.instance != null) {
				for (int i = 0; i < MultiplayerController.instance.players.Count; i++) {
					MultiplayerController.instance.players[i].actor.ClearAllStatus();
					MultiplayerController.instance.players[i].actor.invulnerable = true;
				}
			}
		}
		
		if (GeneralUI.instance != null) {
			GeneralUI.instance.HideUI();
		}
	}
	
	/// <summary>
	/// Does not turn off active or the canvas. MoveOutro does that once the slide-out finishes.
	/// </summary>
	public void EndCutscene() {
		intro = false;
		outro = true;
		cutsceneTransitionTimeCounter = 0;
		
		if (Player.instance != null) {
			Player.instance.actor.ClearAllStatus();
			Player.instance.actor.invulnerable = false;
			
			if (MultiplayerController.instance != null) {
				for (int i = 0; i < MultiplayerController.instance.players.Count; i++) {
					MultiplayerController.instance.players[i].actor.ClearAllStatus();
					MultiplayerController.instance.players[i].actor.invulnerable = false;
				}
			}
		}
		
		if (GeneralUI.instance != null) {
			GeneralUI.instance.ShowUI();
		}
	}
}
