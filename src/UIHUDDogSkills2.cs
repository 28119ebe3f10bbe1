/*
 * Builds the HUD's dog skill icons from the equipped dogs and switches each icon between its
 * active and idle look. SetupDogs runs from Start. It copies the equipped passives and super from
 * DogEquipHandler and clones each dog's skill-status prefab into its slot. It then shows the dog
 * panels only if at least one dog is equipped. After that, ActivateEffect and DeactivateEffect
 * drive the icons by slot index: 0 to 3 are passives and 4 is the super.
 */
using UnityEngine;

public class UIHUDDogSkills2 : MonoBehaviour {
	public static UIHUDDogSkills2 instance;
	
	[Header("Assigned in editor")]
	public GameObject dogsContainer;
	public GameObject dogsBG;
	public Transform[] skillContainers;
	public GameObject superContainer;
	public GameObject superBg;
	
	[Header("Assigned by code")]
	public DogRace[] passives = new DogRace[4];
	public DogRace super;
	
	/// <summary>
	/// One flag per icon slot, with slot 4 being the super. A flag flips only on a real change, so
	/// repeated activate or deactivate calls do not re-run the icon's state change.
	/// </summary>
	private bool[] activePassive = new bool[5];
	
	private UIHUDDogSkillStatus[] skillsStatuses = new UIHUDDogSkillStatus[5];
	
	private void Awake() {
		instance = this;
	}
	
	private void Start() {
		SetupDogs();
	}
	
	public void SetupDogs() {
		if (DogEquipHandler.instance != null) {
			for (int i = 0; i < DogEquipHandler.instance.passives.Count; i++) {
				passives[i] = DogEquipHandler.instance.passives[i];
			}
			
			super = DogEquipHandler.instance.super;
		}
		
		bool activeDogs = false;
		for (int i = 0; i < passives.Length; i++) {
			if (passives[i] != DogRace.none) {
				UIHUDDogSkillStatus dogStatus = DogListPassive.instance.GetDogUISkill(passives[i]);
				
				if (dogStatus != null) {
					// The clone is reparented into the slot, then its scale and local position are
					// reset so it sits at the slot's origin at normal size.
					UIHUDDogSkillStatus newStatus = Instantiate(dogStatus);
					newStatus.transform.SetParent(skillContainers[i]);
					newStatus.transform.localScale = Vector3.one;
					newStatus.GetComponent<RectTransform>().localPosition = Vector3.zero;
					
					skillsStatuses[i] = newStatus;
				}
				
				// The dog counts as equipped even when no UI prefab was found, so the panels still
				// appear for it.
				activeDogs = true;
			}
		}
		
		if (super != DogRace.none) {
			superBg.SetActive(true);
			activeDogs = true;
			
			UIHUDDogSkillStatus dogStatus = DogListSuper.instance.GetDogUISkill(super);
			
			if (dogStatus != null) {
				UIHUDDogSkillStatus newStatus = Instantiate(dogStatus);
				newStatus.transform.SetParent(superContainer.transform);
				newStatus.transform.localScale = Vector3.one;
				newStatus.GetComponent<RectTransform>().localPosition = Vector3.zero;
				
				skillsStatuses[4] = newStatus;
			}
		}
		
		// The panels are switched both ways, so calling SetupDogs again hides them if nothing is
		// equipped anymore.
		if (!activeDogs) {
			if (dogsContainer != null) {
				dogsContainer.SetActive(false);
				dogsBG.SetActive(false);
			}
		} else {
			if (dogsContainer != null) {
				dogsContainer.SetActive(true);
				dogsBG.SetActive(true);
			}
		}
	}
	
	public void ActivateEffect(int index) {
		if (!activePassive[index]) {
			if (skillsStatuses[index] != null) {
				skillsStatuses[index].SetStateActive();
			}
			
			activePassive[index] = true;
		}
	}
	
	public void DeactivateEffect(int index) {
		if (activePassive[index]) {
			if (skillsStatuses[index] != null) {
				skillsStatuses[index].SetStateIdle();
			}
			
			activePassive[index] = false;
		}
	}
}
