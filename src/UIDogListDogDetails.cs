/*
 * Shows the details panel for the dog that the dog list has selected, by polling UIDogListHandler
 * every frame without consuming its values. When the selection changes, the panel loads the dog's
 * record, saved data and skill, and fills the texts, level bar and skill video. It also starts an
 * Addressables load, and the load's callback instantiates the dog's UI animation. A later change
 * of the confirmed dog plays the selected animation on that instance.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

public class UIDogListDogDetails : MonoBehaviour {

	public static UIDogListDogDetails instance;

	[Header("UI, Assigned in editor")]
	public GameObject DetailsContainer;
	public GameObject imageGoesHere;
	public GameObject mysteryDog;
	public Image img_dogShot;

	public VideoPlayer videoPlayer;
	public GameObject videoPlayerContainer;

	public GameObject descriptionContainer;
	public Text txt_breed;
	public Text txt_name;
	public Text txt_skillName;
	public Text txt_skillDesc;
	public Text txt_skillLevel;
	public Text txt_skillLevelDesc;
	public Text txt_btn_equip;

	public GameObject buttonEquip;
	public GameObject buttonEquipCancel;
	public GameObject buttonExit;
	public GameObject TJuanDialogue;

	[Space(10)]
	public GameObject[] levelsPaws;
	public GameObject[] levelsLines;

	//internal
	private DogRace currentSelectedDog = DogRace.none;
	private DogRace currentConfirmedDog = DogRace.none;
	/// <summary>
	/// Created by OnLoadUIAnim and destroyed in GetDogDetails before the next dog loads.
	/// </summary>
	private UIDogAnimation animation;
	private DogRace checkDog;
	private DogRace checkDog2;

	private void Awake() {
		instance = this;
	}

	/// <summary>
	/// The branches are exclusive, so a confirmation is acted on only in a frame where the
	/// selection did not change and is not none.
	/// </summary>
	private void Update() {
		checkDog = UIDogListHandler.instance.GetSelectedDogRace(false);
		checkDog2 = UIDogListHandler.instance.GetConfirmedDogRace(false);

		if(checkDog != currentSelectedDog && checkDog != DogRace.none) {
			DetailsContainer.SetActive(true);
			mysteryDog.SetActive(false);
			descriptionContainer.SetActive(true);
            buttonEquip.SetActive(true);

            currentSelectedDog = checkDog;
			GetDogDetails(currentSelectedDog);

			//cancel confirm if there is
			checkDog2 = DogRace.none;
			img_dogShot.gameObject.SetActive(true);
		}
		else if(checkDog == DogRace.none) {
			currentSelectedDog = DogRace.none;
			currentConfirmedDog = DogRace.none;
			DetailsContainer.SetActive(false);
			mysteryDog.SetActive(true);
			descriptionContainer.SetActive(false);
			buttonEquip.SetActive(false);
			img_dogShot.gameObject.SetActive(false);
		}

		else if(checkDog2 != currentConfirmedDog && checkDog2 != DogRace.none) {
			currentConfirmedDog = checkDog2;
			ConfirmDog();
		}
		else if(checkDog2 == DogRace.none) {
			currentConfirmedDog = DogRace.none;
		}
	}

	/// <summary>
	/// Looks the dog up in the passive list first and falls back to the super list. When dogData is
	/// null, the level texts and level bar keep their previous values, and so does the name unless
	/// alwaysUnlock is set.
	/// </summary>
	private void GetDogDetails(DogRace race) {
		DogRecord dog = DogListPassive.instance.GetDog(race);
		if(dog == null) {
			dog = DogListSuper.instance.GetDog(race);
		}
		DogData dogData = DogDataSave.instance.GetDogData(race);
		SkillRecord skill = SkillDatabase.instance.getSkillRecord(dog.perk);

		//destroy previous animation
		if(animation != null) {
			Destroy(animation.gameObject);
		}
		// Without an animation address no animation is loaded, but the text, video and buttons
		// are still updated below.
		if(dog.UIAnimationsAddress == null) {
			Debug.Log(dog.dogId + " has no animation");
		}
		else {
			// Removes every child of the slot, including animations left by earlier loads.
			for (int i = imageGoesHere.transform.childCount - 1; i >= 0; i--) {
				Destroy(imageGoesHere.transform.GetChild(i).gameObject);
			}
		}

		if(dog.UIAnimationsAddress != null) {
			//find it in addressable
			AsyncOperationHandle<GameObject> thisOperation = Addressables.LoadAssetAsync<GameObject>(dog.UIAnimationsAddress);
			// The callback runs once the asset has loaded, so the animation can appear later than
			// the texts set below.
			thisOperation.Completed += OnLoadUIAnim;
		}

		//details
		img_dogShot.gameObject.SetActive(false);
		// The image is hidden first, then the coroutine assigns the new sprite and shows it at the
		// end of this frame.
		StartCoroutine(WaitOneFrame(dog.img_newDog));

		txt_breed.text = TextDatabase.GetText(dog.dogRaceName);
		if(dog.alwaysUnlock) {
			txt_name.text = TextDatabase.GetText(dog.dogName);
		}
		else if(dogData != null) {
			txt_name.text = dogData.dogName;
		}
		txt_skillName.text = TextDatabase.GetText(skill.skillName);
		txt_skillDesc.text = TextDatabase.GetText(skill.skillGeneralDescription);
		if(dogData != null) {
			txt_skillLevel.text = TextDatabase.GetText("[teamupScreen_btn_lvl]") + " " + dogData.dogLevel;
			// Levels count from 1, so level 1 reads entry 0 of skillLevelDetailDescription.
			txt_skillLevelDesc.text = TextDatabase.GetText(skill.skillLevelDetailDescription[dogData.dogLevel - 1] + "");
			SetBarLevel(dogData.dogLevel);
		}

		//setup video player
		if(skill.skillVideo != null) {
			videoPlayerContainer.gameObject.SetActive(true);
			videoPlayer.Stop();
            // Picks the clip for the highest level that has one: at level 3 with no skillVideo3
            // but a skillVideo2, video 2 plays; without saved data the base clip plays.
            if(skill.skillVideo3 != null && dogData != null && dogData.dogLevel >= 3) {
				videoPlayer.clip = skill.skillVideo3;
			}
			else if(skill.skillVideo2 != null && dogData != null && dogData.dogLevel >= 2) {
				videoPlayer.clip = skill.skillVideo2;
			}
			else {
				videoPlayer.clip = skill.skillVideo;
			}
			videoPlayer.Play();
		}
		else {
			videoPlayer.Stop();
			videoPlayer.clip = null;
			videoPlayerContainer.gameObject.SetActive(false);
        }

		//change equip buttons state
		bool isEquiped = false;
        for (int i = 0; i < UIDogEquipSelection.instance.passives.Count; i++) {
			if(race == UIDogEquipSelection.instance.passives[i]) {
				isEquiped = true;
				break;
			}
		}
		if(race == UIDogEquipSelection.instance.super) {
			isEquiped = true;
		}
		if(isEquiped) {
			SetAsUnequip();
		}
		else {
			SetAsEquip();
		}
    }

	private void SetBarLevel(int level) {
		for (int i = 0; i < levelsPaws.Length; i++) {
			levelsPaws[i].SetActive(false);
		}
		for (int i = 0; i < levelsLines.Length; i++) {
			levelsLines[i].SetActive(false);
		}

		//image level bar
		for(int i = 0; i < levelsPaws.Length; i++) {
			if(i >= level) {
				break;
			}
			levelsPaws[i].SetActive(true);
		}

		//line level bar
		for(int i = 0; i < levelsLines.Length; i++) {
			if(i >= level - 1) {
				break;
			}
			levelsLines[i].SetActive(true);
		}
    }

	private void OnLoadUIAnim(AsyncOperationHandle<GameObject> obj) {
		// Clones the loaded prefab under the slot and forces its local scale to one before
		// starting the idle animation.
		UIDogAnimation anim = obj.Result.GetComponent<UIDogAnimation>();
		animation = Instantiate(anim, imageGoesHere.transform);
		animation.transform.localScale = Vector3.one;
		animation.PlayIdleAnimation();
    }

	IEnumerator WaitOneFrame(Sprite sprite) {
		yield return new WaitForEndOfFrame();
		img_dogShot.sprite = sprite;
		img_dogShot.gameObject.SetActive(true);
	}

	/// <summary>
	/// Plays only once the animation has finished loading; until then this field is null or the
	/// previous dog's destroyed one.
	/// </summary>
	private void ConfirmDog() {
		if(animation != null) {
			animation.PlaySelectedAnimation();
		}
	}

	public void SetAsEquip() {
		txt_btn_equip.text = TextDatabase.GetText("[teamupScreen_btn_team]");  //TEAM UP
	}

	public void SetAsUnequip() {
		txt_btn_equip.text = TextDatabase.GetText("[teamupScreen_btn_dismiss]");//DISMISS
    }

	/// <summary>
	/// ShowCancelEquip and ShowExit keep just one of the cancel and exit buttons visible.
	/// </summary>
	public void ShowCancelEquip() {
		buttonEquipCancel.SetActive(true);
		buttonExit.SetActive(false);
	}

	public void ShowExit() {
		buttonEquipCancel.SetActive(false);
		buttonExit.SetActive(true);
	}

	public void ShowTJuanDialogue() {
		TJuanDialogue.SetActive(true);
	}

	public void HideTJuanDialogue() {
		TJuanDialogue.SetActive(false);
	}
}
