/*
 * Starts or ends a cutscene when this object is enabled, depending on startEndInGameCutscene. On a
 * start, a cutscene whose index is at or below the stored skip index is bypassed when the
 * skip-seen option is on. In that case its skip targets are switched on and input is restored at
 * the end of the frame. Otherwise the index is passed to WorldDatabase, the cutscene starts, input
 * is optionally disabled and the skip targets are handed to UIInGameCutscene.
 */
using System.Collections;
using UnityEngine;

public class UIInGameCutsceneActivation : MonoBehaviour {
	/// <summary>
	/// -1 means no index, so the cutscene always plays and the skip index is left alone.
	/// </summary>
	public int cutsceneIndex = -1;
	public bool autoDisableControls;
	public bool startEndInGameCutscene = true;
	
	public GameObject activateOnSkip;
	public GameObject activateImmediatlyOnSkip;
	
	void OnEnable() {
		if (startEndInGameCutscene) {
			if (cutsceneIndex != -1 && WorldDatabase.instance != null) {
				// For example, index 3 with a stored index of 5 is bypassed, while index 6 plays
				// and is passed to SetCutsceneSkipIndex.
				if (OptionsController.instance.skipSeenCutscenes && cutsceneIndex <= WorldDatabase.instance.GetCutsceneSkipIndex()) {
					StartCoroutine(WaitOneFrame());
					
					return;
				} else {
					WorldDatabase.instance.SetCutsceneSkipIndex(cutsceneIndex);
				}
			}
			
			if (UIInGameCutscene.instance != null) {
				UIInGameCutscene.instance.StartCutscene();
				
				if (autoDisableControls) {
					if (InputBuffer.instance != null) {
						InputBuffer.instance.ClearBuffer();
						
						if (Player.instance != null) {
							if (Player.instance.actor != null) {
								Player.instance.actor.canChargeSuper = false;
							}
							
							if (Player.instance.characterStateManager != null) {
								Player.instance.InputDisable();
							}
						}
					}
				}
				
				// Both targets are overwritten together, keyed only on activateOnSkip, so a null
				// immediate target replaces any earlier one.
				if (activateOnSkip != null) {
					UIInGameCutscene.instance.activateImmediatlyOnSkip = activateImmediatlyOnSkip;
					UIInGameCutscene.instance.activateOnSkip = activateOnSkip;
				}
			}
		} else {
			if (UIInGameCutscene.instance != null) {
				UIInGameCutscene.instance.EndCutscene();
				
				if (InputBuffer.instance != null) {
					InputBuffer.instance.ClearBuffer();
					
					if (Player.instance != null) {
						if (Player.instance.actor != null) {
							Player.instance.actor.canChargeSuper = true;
						}
						
						if (Player.instance.characterStateManager != null) {
							Player.instance.InputEnable();
						}
					}
				}
			}
		}
	}
	
	IEnumerator WaitOneFrame() {
		// Waiting until the end of the frame lets other objects enabled this frame finish their
		// setup before the skip targets switch on.
		yield return new WaitForEndOfFrame();
		
		// a special case to make the skip instant - not allowed to skip further unseen cutscenes
		if (cutsceneIndex <= WorldDatabase.instance.GetCutsceneSkipIndex()) {
			if (activateImmediatlyOnSkip != null) {
				activateImmediatlyOnSkip.SetActive(true);
			}
			
			if (activateOnSkip != null) {
				activateOnSkip.SetActive(true);
			}
		}
		
		if (InputBuffer.instance != null) {
			InputBuffer.instance.ClearBuffer();
		}
		
		EnableInputs(true);
	}
	
	void EnableInputs(bool enable) {
		if (Player.instance != null) {
			if (Player.instance.actor != null) {
				Player.instance.actor.canChargeSuper = enable;
			}
			
			if (Player.instance.characterStateManager != null) {
				if (enable) {
					Player.instance.InputEnable();
				} else {
					Player.instance.InputDisable();
				}
			}
		}
	}
}
