/*
 * Shows one icon per active status ailment. Each status type's prefab is instantiated the first
 * time it is set, then kept in a dictionary and reused by hiding and reshowing it. UpdateStatus
 * and RemoveStatus index the dictionary directly, so the status must have been set before they are
 * called.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIHUDPlayerStatus : MonoBehaviour {
	public enum ui_status {
		fire,
		shock,
		poison,
		ice,
	};
	
	public UIHUDStatusEffect status_fire;
	public UIHUDStatusEffect status_shock;
	public UIHUDStatusEffect status_poison;
	public UIHUDStatusEffect status_ice;
	
	Dictionary<ui_status, UIHUDStatusEffect> statusTracking;
	
	void Start() {
		statusTracking = new Dictionary<ui_status, UIHUDStatusEffect>();
	}
	
	public void SetStatus(ui_status status) {
		// A reused icon has its fill reset and is moved to the first sibling position, so a
		// re-applied status appears first in the layout.
		if (statusTracking.ContainsKey(status)) {
			statusTracking[status].SetFill(0);
			statusTracking[status].gameObject.SetActive(true);
			statusTracking[status].transform.SetSiblingIndex(0);
			
			return;
		}
		
		UIHUDStatusEffect newStatusFx = null;
		
		switch (status) {
			case ui_status.fire:
				newStatusFx = Instantiate(status_fire, this.transform);
				break;
			case ui_status.shock:
				newStatusFx = Instantiate(status_shock, this.transform);
				break;
			case ui_status.poison:
				newStatusFx = Instantiate(status_poison, this.transform);
				break;
			case ui_status.ice:
				newStatusFx = Instantiate(status_ice, this.transform);
				break;
		}
		
		statusTracking.Add(status, newStatusFx);
	}
	
	public void UpdateStatus(ui_status status, float fill) {
		statusTracking[status].SetFill(fill);
	}
	
	public void RemoveStatus(ui_status status) {
		statusTracking[status].gameObject.SetActive(false);
	}
}
