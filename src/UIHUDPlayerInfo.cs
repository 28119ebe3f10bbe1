/*
 * Drives one player's HP, SP and super bars, plus the status icons and combo counter on the HUD.
 * SetupHP, SetupSP and SetupSuper set the maximums and layout first. SetHP, SetSP and SetSuper are
 * then called with each new value, and each stores the last two readings for its comparisons.
 * UpdateBars is meant to be called repeatedly so the trailing HP bar eases toward the real one.
 * Status calls pass straight through to UIHUDPlayerStatus.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHUDPlayerInfo : MonoBehaviour {
	public float barsUpdateTime = 0.05f;
	
	[Header("Player information")]
	public int playerId;
	
	[Header("Player HP")]
	public GameObject hpContainer;
	public Text txt_hp;
	public Image bar_hp;
	public Image bar_prevHp;
	public UIImageColorFlash bar_hpFlash;
	Vector2 bar_hpSize;
	float hp_prev;
	float hp_true;
	float hp_max;
	
	[Header("Player SP")]
	public GameObject spContainer;
	public Text txt_sp;
	public Image bar_sp;
	public Image bar_trueSp;
	public UIImageColorFlash bar_spFlash;
	Vector2 bar_spSize;
	public RectTransform container_spbarDivisions;
	public RectTransform division_prefab;
	float sp_prev;
	float sp_true;
	float sp_max;
	
	[Header("Player Super")]
	public GameObject superContainer;
	public GameObject superContainer2;
	public Text txt_super;
	public Image bar_super;
	public GameObject superBarFilled;
	float super_true;
	float super_max;
	
	[Header("Status Info")]
	public UIHUDPlayerStatus playerStatus;
	
	[Header("Combo info")]
	public Text txt_comboCounter;
	public Text txt_comboTimer;
	public GameObject comboArea;
	public GameObject comboContainer;
	int comboCounter;
	
	public GameObject comboBreak;
	
	/// <summary>
	/// Lerp with Time.deltaTime closes a fraction of the remaining gap each call, so the trailing
	/// bar slows as it nears the real fill. For example, at 60 fps about 1/60 of the gap is covered
	/// per frame.
	/// </summary>
	public void UpdateBars() {
		if (Mathf.Abs(bar_prevHp.fillAmount - bar_hp.fillAmount) > Mathf.Epsilon) {
			bar_prevHp.fillAmount = Mathf.Lerp(bar_prevHp.fillAmount, bar_hp.fillAmount, Time.deltaTime);
		}
	}
	
	public void SetHP(float currentHP, float maxHP) {
		hp_max = maxHP;
		
		if (txt_hp != null)
			txt_hp.text = currentHP.ToString("N0") + " / " + maxHP.ToString("N0");
		
		bar_hp.fillAmount = currentHP / maxHP;
		
		// hp_true stays 0 until the first SetHP call, so the low-health check is skipped on that
		// call. It compares the two stored readings, which come from the calls before this one.
		// The sound plays when those readings go from above the low-health fraction of max to
		// below it.
		if (hp_prev != 0 && hp_true != 0) {
			if (hp_prev > hp_true && hp_prev > hp_max * Global.actor_lowHealth && hp_true < hp_max * Global.actor_lowHealth) {
				if (SoundEffectsPool.instance != null)
					SoundEffectsPool.instance.PlayLowHealth();
			}
		}
		
		if (hp_prev > currentHP) {
			if (bar_hpFlash != null) {
				bar_hpFlash.Flash();
			}
		}
		
		// Shifts the history: hp_prev gets the reading from the last call and hp_true gets this
		// one, ready for the next call's checks.
		hp_prev = hp_true;
		hp_true = currentHP;
	}
	
	public void SetupHP(float maxHP) {
		hp_prev = maxHP;
		hp_max = maxHP;
	}
	
	public void SetSP(float currentSTA, float maxSTA) {
		sp_max = maxSTA;
		
		if (txt_sp != null)
			txt_sp.text = currentSTA.ToString("N0") + " / " + maxSTA.ToString("N0");
		
		// The main bar is rounded down to whole segments while bar_trueSp shows the exact value.
		// For example, with separations of 25, 60 of 100 gives (int)(60/25)=2, then 2*25=50, so
		// the fill is 0.5.
		bar_sp.fillAmount = (int)(currentSTA / Global.spSeparations) * Global.spSeparations / maxSTA;
		bar_trueSp.fillAmount = currentSTA / maxSTA;
		
		if (sp_prev > currentSTA) {
			if (bar_spFlash != null) {
				bar_spFlash.Flash();
			}
		}
		
		sp_prev = sp_true;
		sp_true = currentSTA;
	}
	
	public void SetupSP(float maxSTA) {
		sp_prev = maxSTA;
		sp_max = maxSTA;
		
		if (container_spbarDivisions != null) {
			container_spbarDivisions.anchorMin = bar_sp.rectTransform.anchorMin;
			container_spbarDivisions.anchorMax = bar_sp.rectTransform.anchorMax;
			container_spbarDivisions.sizeDelta = bar_sp.rectTransform.sizeDelta;
			container_spbarDivisions.anchoredPosition = bar_sp.rectTransform.anchoredPosition;
			
			// Old dividers are destroyed first so that calling SetupSP again does not stack a
			// second set.
			for (int i = container_spbarDivisions.childCount - 1; i >= 0; i--) {
				Destroy(container_spbarDivisions.GetChild(i).gameObject);
			}
			
			// Integer division drops any partial segment. For example, 110 max with separations of
			// 25 gives 4 segments.
			int spContainerAmount = (int)maxSTA / (int)Global.spSeparations;
			float spContainerSize = container_spbarDivisions.sizeDelta.x / spContainerAmount;
			
			// Starts at 1 so no divider sits on the left edge. For example, 4 segments of a
			// 200-wide bar give dividers at 50, 100 and 150.
			for (int i = 1; i < spContainerAmount; i++) {
				Instantiate(division_prefab, container_spbarDivisions).anchoredPosition = new Vector2(spContainerSize * i, 0);
			}
		}
	}
	
	public void HideSP() {
		spContainer.SetActive(false);
	}
	
	public void ShowSP() {
		spContainer.SetActive(true);
	}
	
	public void SetupSuper(float maxSuper) {
		superContainer.SetActive(true);
		superContainer2.SetActive(true);
		
		super_max = maxSuper;
		super_true = 0;
	}
	
	public void SetSuper(float currentSuper, float maxSuper) {
		if (txt_super != null)
			txt_super.text = currentSuper.ToString("N0") + " / " + maxSuper.ToString("N0");
		
		bar_super.fillAmount = currentSuper / maxSuper;
		
		// Once the bar is full, the filled marker stays on until ConsumeSuper hides it. A lower
		// value passed to SetSuper does not hide it.
		if (bar_super.fillAmount >= 1) {
			superBarFilled.SetActive(true);
		}
		
		super_true = currentSuper;
	}
	
	public void ConsumeSuper() {
		super_true = 0;
		bar_super.fillAmount = 0;
		
		superBarFilled.SetActive(false);
	}
	
	public void HideSuper() {
		superContainer.SetActive(false);
		superContainer2.SetActive(false);
	}
	
	public void ShowSuper() {
		superContainer.SetActive(true);
		superContainer2.SetActive(true);
	}
	
	// status
	public void SetStatus(UIHUDPlayerStatus.ui_status status) {
		playerStatus.SetStatus(status);
	}
	
	public void UpdateStatus(UIHUDPlayerStatus.ui_status status, float fill) {
		playerStatus.UpdateStatus(status, fill);
	}
	
	public void RemoveStatus(UIHUDPlayerStatus.ui_status status) {
		playerStatus.RemoveStatus(status);
	}
	
	public void ShowCombo(int comboCounter, float timeCounter) {
		if (txt_comboCounter != null) {
			comboArea.SetActive(true);
			txt_comboCounter.text = comboCounter.ToString();
			
			if (comboContainer != null) {
				// The container is turned off now and back on at the end of the frame, so anything
				// it runs on enable starts again for each combo update.
				comboContainer.SetActive(false);
				
				if (this.comboCounter != comboCounter) {
					this.comboCounter = comboCounter;
				}
				
				StartCoroutine(ContShowCombo());
			}
		}
	}
	
	public void ResetCombo() {
		comboCounter = 0;
	}
	
	public void BreakCombo() {
	}
	
	System.Collections.IEnumerator ContShowCombo() {
		yield return new WaitForEndOfFrame();
		
		comboContainer.SetActive(true);
	}
	
	public void HideCombo() {
		if (comboArea != null && comboContainer != null) {
			comboArea.SetActive(false);
			comboContainer.SetActive(false);
		}
	}
}
