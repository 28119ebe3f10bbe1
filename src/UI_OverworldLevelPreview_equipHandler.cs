/*
 * Runs the dog-equip panel of the level preview as a singleton. It copies the loadout held by
 * DogEquipHandler into on-screen slots and writes every change back to it. Initiate reads the
 * passive slots and the super, can replace the tower, perk and super orderings with DogOrder's
 * lists, and then calls PopulateDogLists. PopulateDogLists builds the race-to-button dictionary
 * and applies the equipped, locked, disabled and vital states. EquipDog, UnequipDog and EquipSuper
 * change the local lists, the slot buttons and DogEquipHandler together, then queue a mugshot
 * flight that Update plays one at a time. PopulateDogLists reads world and level, so SetLevel must
 * run before a population for the level checks to use them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using FMODUnity;

public class UI_OverworldLevelPreview_equipHandler : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so the most recently awakened handler is the one other code reaches.
	/// </summary>
	public static UI_OverworldLevelPreview_equipHandler instance;

	[Header("UI")]
	public UI_preview_dogButtonEquippedSlot equippedTJuan;
	public List<UI_preview_dogButtonEquippedSlot> equippedPassivesSlots;
	public UI_preview_dogButtonEquippedSlot equippedSuperSlot;
	public GameObject equippedSuperContainer;

	[Space(10)]
	public Image img_towersIcon;
	public Image img_towersDisabled;
	public Image img_skillsIcon;
	public Image img_skillsDisabled;
	public Image img_supersIcon;
	public Image img_supersDisabled;

	[Space(10)]
	public Text txt_btn_equip;

	[Space(10)]
	public List<UI_preview_dogButtonEquip> dogSlots_turrets;
	public List<UI_preview_dogButtonEquip> dogSlots_skills;
	public List<UI_preview_dogButtonEquip> dogSlots_supers;
	/// <summary>
	/// Rebuilt on every PopulateDogLists call. Dictionary.Add throws if one race appears in more
	/// than one of the three order lists, or twice in one list.
	/// </summary>
	private Dictionary<DogRace, UI_preview_dogButtonEquip> dogSlots;

	public GameObject skillModal;
	public UI_OverworldLevelPreview_skillInfo skillModalInfo;

	[Header("Control")]
	public List<DogRace> equippedDogs;
	public DogRace equippedSuper;

	public UI_OverworldLevelPreview_dogInfoPreview preview_dogInfo;
	public RectTransform draggingObject { get; set; }

	[Header("Dog Orders")]
    public List<DogRace> towerDogs;
	public List<DogRace> perkDogs;
	public List<DogRace> superDogs;

    public bool dragging;
	public DogRace draggingRace;

    public bool initiated;

	public bool populated;
	public DogRace currentSelectedDog;

	[HideInInspector]
	public DogRace tempSelectedDog = DogRace.none;

	[HideInInspector]
	public bool choosing = false;

	/// <summary>
	/// Works as a first-in, first-out queue: AnimateSlotMovement moves only the head entry and
	/// removes it when its timer runs out.
	/// </summary>
	List<EquipPreviewAnimation> queuedAnims;

	public bool useDogOrder;

	[Header("SFX")]
	[EventRef]
	public string sfx_equipDog;
	[EventRef]
	public string sfx_unequipDog;
	[EventRef]
	public string sfx_tryDisabled;

	public RectTransform vitalMessage;
	public RectTransform vitalMessageUnequip;

	private GameWorlds world;
	private GameLevels level;

	/// <summary>
	/// Length of one mugshot flight in seconds; each queued animation's timeCounter starts here and
	/// counts down to zero.
	/// </summary>
	float timeToAnim = 0.08f;

	private void Awake()
	{
		instance = this;

		if (!initiated)
		{
			Initiate();
		}
	}

    private void OnEnable()
    {
        if(!initiated)
        {
			Initiate();
        }
		// Goes through the coroutine so that the first turret button becomes the EventSystem
		// selection once the frame has finished.
		StartCoroutine(SelectGameObject(dogSlots_turrets[0].gameObject));
	}

	public void SetLevel(GameWorlds world, GameLevels level)
    {
        this.world = world;
        this.level = level;
    }

	private void Initiate()
	{
		// Hides every slot first, so that only the slots DogEquipHandler reports as available are
		// shown again. With no DogEquipHandler, equippedDogs stays empty and all passive slots
		// stay hidden.
		for(int i = 0; i < equippedPassivesSlots.Count; i++)
		{
			equippedPassivesSlots[i].gameObject.SetActive(false);
		}
		equippedSuperSlot.gameObject.SetActive(false);

		equippedDogs = new List<DogRace>();
		queuedAnims = new List<EquipPreviewAnimation>();

		if (DogEquipHandler.instance != null)
		{
			// equippedPassivesSlots and DogEquipHandler.passives both need at least availableSlots
			// entries, or the indexing below throws.
			for (int i = 0; i < DogEquipHandler.instance.availableSlots; i++)
			{
				equippedDogs.Add(DogRace.none);
			}
			for (int i = 0; i < DogEquipHandler.instance.availableSlots; i++)
			{
				equippedDogs[i] = DogEquipHandler.instance.passives[i];
				equippedPassivesSlots[i].gameObject.SetActive(true);
				equippedPassivesSlots[i].dogButton.SetAssignedDog(equippedDogs[i]);
				equippedPassivesSlots[i].index = i;
			}
		}

		if (DogEquipHandler.instance != null && DogEquipHandler.instance.superAvailable)
		{
			equippedSuper = DogEquipHandler.instance.super;
			equippedSuperSlot.gameObject.SetActive(true);
			equippedSuperSlot.dogButton.SetAssignedDog(equippedSuper);
		}

		// Without useDogOrder or a DogOrder instance, the tower, perk and super lists set in the
		// inspector are used unchanged.
		if (useDogOrder && DogOrder.instance != null)
		{
			towerDogs.Clear();
			perkDogs.Clear();
			superDogs.Clear();

			for (int i = 0; i < DogOrder.instance.finalDogTurretsOrder.Count; i++)
			{
				this.towerDogs.Add(DogOrder.instance.finalDogTurretsOrder[i]);
			}

			for (int i = 0; i < DogOrder.instance.finalDogSkillsOrder.Count; i++)
			{
				this.perkDogs.Add(DogOrder.instance.finalDogSkillsOrder[i]);
			}

			for (int i = 0; i < DogOrder.instance.finalDogSuperssOrder.Count; i++)
			{
				this.superDogs.Add(DogOrder.instance.finalDogSuperssOrder[i]);
			}
		}

		PopulateDogLists();
	}

	private void Start()
	{
		if (!populated)
		{
			PopulateDogLists();
		}
	}
	public void PopulateDogLists()
	{
		dogSlots = new Dictionary<DogRace, UI_preview_dogButtonEquip>();

		// Order entry i is bound to slot button i, so each order list must be no longer than its
		// button list.
		for (int i = 0; i < towerDogs.Count; i++)
		{
			dogSlots_turrets[i].dogButton.SetAssignedDog(this.towerDogs[i]);
			dogSlots.Add(this.towerDogs[i], dogSlots_turrets[i]);
		}
		for (int i = 0; i < perkDogs.Count; i++)
		{
			dogSlots_skills[i].dogButton.SetAssignedDog(this.perkDogs[i]);
			dogSlots.Add(this.perkDogs[i], dogSlots_skills[i]);
		}
		for (int i = 0; i < superDogs.Count; i++)
		{
			dogSlots_supers[i].dogButton.SetAssignedDog(this.superDogs[i]);
			dogSlots.Add(this.superDogs[i], dogSlots_supers[i]);
			dogSlots_supers[i].dogButton.super = true;
		}

		// TJuan is always marked equipped, so TJuan must appear in one of the order lists or this
		// lookup throws.
		dogSlots[DogRace.TJuan].SetAsEquipped();
		for (int i = 0; i < equippedDogs.Count; i++)
		{
			if (equippedDogs[i] != DogRace.none)
			{
				dogSlots[equippedDogs[i]].SetAsEquipped();
			}
		}
		if (equippedSuper != DogRace.none)
		{
			dogSlots[equippedSuper].SetAsEquipped();
		}

		// Locks every button first, then unlocks only the races listed in DogDataSave. Races
		// missing from the save stay locked, and saved races that have no button are skipped by
		// ContainsKey.
		for (int i = 0; i < dogSlots_turrets.Count; i++)
		{
			dogSlots_turrets[i].dogButton.SetLocked();
		}
		for (int i = 0; i < perkDogs.Count; i++)
		{
			dogSlots_skills[i].dogButton.SetLocked();
		}
		for (int i = 0; i < superDogs.Count; i++)
		{
			dogSlots_supers[i].dogButton.SetLocked();
		}

		if (DogDataSave.instance != null)
		{
			for (int i = 0; i < DogDataSave.instance.dogs.Count; i++)
			{
				if (dogSlots.ContainsKey(DogDataSave.instance.dogs[i].race))
				{
					dogSlots[DogDataSave.instance.dogs[i].race].dogButton.SetUnlocked();
				}
			}
		}


		// A category counts as unlocked if any one of its buttons is unlocked. For example, one
		// unlocked skill dog is enough to show the skills icon instead of its disabled image.
		bool unlockedTower = false;
		bool unlockedSkill = false;
		bool unlockedSuper = false;
		for (int i = 0; i < dogSlots_turrets.Count; i++)
		{
			if (!dogSlots_turrets[i].dogButton.locked)
			{
				unlockedTower = true;
				break;
			}
		}
		for (int i = 0; i < dogSlots_skills.Count; i++)
		{
			if (!dogSlots_skills[i].dogButton.locked)
			{
				unlockedSkill = true;
				break;
			}
		}
		for (int i = 0; i < dogSlots_supers.Count; i++)
		{
			if (!dogSlots_supers[i].dogButton.locked)
			{
				unlockedSuper = true;
				break;
			}
		}


		if (unlockedTower)
		{
			img_towersIcon.gameObject.SetActive(true);
			img_towersDisabled.gameObject.SetActive(false);
		}
		else
		{
			img_towersIcon.gameObject.SetActive(false);
			img_towersDisabled.gameObject.SetActive(true);
		}

		if (unlockedSkill)
		{
			img_skillsIcon.gameObject.SetActive(true);
			img_skillsDisabled.gameObject.SetActive(false);
		}
		else
		{
			img_skillsIcon.gameObject.SetActive(false);
			img_skillsDisabled.gameObject.SetActive(true);
		}

		if (unlockedSuper)
		{
			img_supersIcon.gameObject.SetActive(true);
			img_supersDisabled.gameObject.SetActive(false);
			equippedSuperContainer.gameObject.SetActive(true);
		}
		else
		{
			img_supersIcon.gameObject.SetActive(false);
			img_supersDisabled.gameObject.SetActive(true);
			equippedSuperContainer.gameObject.SetActive(false);
		}

		populated = true;

		// Assault levels disable every turret button and remove each tower dog from the passive
		// slots. UnequipDog does nothing for a race that is not equipped.
		if (WorldDatabase.instance.GetLevelRecord(world, level).levelType == levelType.assault)
		{
			for (int i = 0; i < dogSlots_turrets.Count; i++)
			{
				dogSlots_turrets[i].SetAsDisabled(true);
			}
			for (int i = 0; i < towerDogs.Count; i++)
            {
				UnequipDog(towerDogs[i]);
			}
		}
        else
        {
			for (int i = 0; i < dogSlots_turrets.Count; i++)
			{
				dogSlots_turrets[i].SetAsDisabled(false);
			}
		}

		// On FirstUplink level 5, Barbet is flagged vital and both vital messages are moved onto
		// its button. UnequipDog later shows the unequip message if Barbet is removed.
		if (world == GameWorlds.FirstUplink && level == GameLevels.level5)
        {
			dogSlots[DogRace.Barbet].dogButton.SetVital(true);
			vitalMessage.transform.position = dogSlots[DogRace.Barbet].GetComponent<RectTransform>().position;
			vitalMessageUnequip.transform.position = vitalMessage.transform.position;
			vitalMessage.gameObject.SetActive(true);
		}
        else
        {
			vitalMessage.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Queues one flight of the dog's draggable mugshot between its list button and a loadout slot,
	/// and hides the slot's own mugshot while it flies. Callers pass only one of toEquip or
	/// toUnequip.
	/// </summary>
	public void SetAnimation(RectTransform mugshot, UI_preview_dogButtonEquippedSlot slot, UI_preview_dogButton toEquip = null, UI_preview_dogButton toUnequip = null)
    {
		EquipPreviewAnimation anim = new EquipPreviewAnimation();
		anim.mugshot = mugshot;

		anim.mugshotToActivate = slot.dogButton.img_dogMugshot.gameObject;
		anim.mugshotToActivate.SetActive(false);

		anim.timeCounter = timeToAnim;

		anim.slotToEquip= toEquip;
		anim.slotToUnequip = toUnequip;

		if (toEquip != null)
		{
			mugshot.anchoredPosition = toEquip.transform.position;
		}
		if (toUnequip != null)
		{
			mugshot.anchoredPosition = anim.mugshotToActivate.transform.position;
		}

		queuedAnims.Add(anim);
	}

	public void Update()
	{
		if (dragging)
        {
			// The dragged object follows the mouse, measured from its parent's position.
			draggingObject.anchoredPosition = (Input.mousePosition - draggingObject.transform.parent.position);
		}

		AnimateSlotMovement();
	}

	/// <summary>
	/// Only the head of the queue moves. The Lerp factor timeCounter / timeToAnim falls from 1 to
	/// 0. For an equip, the mugshot goes from its own origin to the slot: with 0.08 s and a 0.02 s
	/// frame the factor becomes 0.75, which is a quarter of the way. An unequip runs the same path
	/// in reverse.
	/// </summary>
	private void AnimateSlotMovement()
    {
		if(queuedAnims.Count > 0)
        {
			queuedAnims[0].mugshot.gameObject.SetActive(true);

			queuedAnims[0].timeCounter -= Time.deltaTime;
			// Clamping at zero lets the exact equality check below end the animation.
			queuedAnims[0].timeCounter = queuedAnims[0].timeCounter <= 0 ? 0 : queuedAnims[0].timeCounter;

			if (queuedAnims[0].slotToEquip != null)
            {
				queuedAnims[0].mugshot.anchoredPosition = Vector2.Lerp(queuedAnims[0].mugshotToActivate.transform.position - queuedAnims[0].mugshot.parent.position, Vector2.zero, queuedAnims[0].timeCounter / timeToAnim);
			}

			if (queuedAnims[0].slotToUnequip != null)
			{
				queuedAnims[0].mugshot.anchoredPosition = Vector2.Lerp(Vector2.zero, queuedAnims[0].mugshotToActivate.transform.position - queuedAnims[0].mugshot.parent.position, queuedAnims[0].timeCounter / timeToAnim);
			}

			if (queuedAnims[0].timeCounter == 0)
            {
				// Only an equip reveals the slot's mugshot at the end; after an unequip the slot
				// mugshot stays hidden.
				if (queuedAnims[0].slotToEquip != null)
				{
					queuedAnims[0].mugshotToActivate.SetActive(true);
				}
				queuedAnims[0].mugshot.gameObject.SetActive(false);
				queuedAnims.RemoveAt(0);
			}
		}
	}

	public void SelectDogSlot(DogRace race)
    {
		StartCoroutine(SelectGameObject(dogSlots[race].gameObject));
	}
    /// <summary>
    /// Deselects every button not showing race, clears the race's "new" flag, and refreshes the
    /// equip highlight. It also stores currentSelectedDog, which CancelChoosing and ShowInfoModal
    /// rely on.
    /// </summary>
    public void SelectDog(DogRace race)
    {
        for (int i = 0; i < dogSlots_turrets.Count; i++)
        {
            if (dogSlots_turrets[i].dogButton.assignedDogRace != race)
            {
                dogSlots_turrets[i].OnDeselect();
            }
        }

        for (int i = 0; i < dogSlots_skills.Count; i++)
        {
            if (dogSlots_skills[i].dogButton.assignedDogRace != race)
            {
                dogSlots_skills[i].OnDeselect();
            }
        }

        for (int i = 0; i < dogSlots_supers.Count; i++)
        {
            if (dogSlots_supers[i].dogButton.assignedDogRace != race)
            {
                dogSlots_supers[i].OnDeselect();
            }
        }

		if (DogDataSave.instance != null)
		{
			if (DogDataSave.instance.IsDogNew(race))
			{
				DogDataSave.instance.SetDogNotNew(race);
			}
		}

		RefreshEquipHighlight(race);
        ShowDogInfo(race);

		currentSelectedDog = race;
		preview_dogInfo.SetDog(race);
	}

	/// <summary>
	/// Resets the button label to the equip text, then switches it to the dismiss text if race sits
	/// in a passive slot or the super slot. Passing none removes every highlight. TJuan is
	/// highlighted separately and never changes the label.
	/// </summary>
	public void RefreshEquipHighlight(DogRace race = DogRace.none)
    {
		if(race == DogRace.TJuan)
        {
			equippedTJuan.HighlightEquipped();
        }
        else
        {
			equippedTJuan.UnhighlightEquipped();
		}

		SetAsEquip();
		for (int i = 0; i < equippedPassivesSlots.Count; i++)
        {
			equippedPassivesSlots[i].UnhighlightEquipped();
			if (race != DogRace.none && equippedPassivesSlots[i].dogButton.assignedDogRace == race)
			{
				equippedPassivesSlots[i].HighlightEquipped();
				SetAsUnequip();
			}
		}

		equippedSuperSlot.UnhighlightEquipped();
		if (race != DogRace.none && equippedSuperSlot.dogButton.assignedDogRace == race)
		{
			equippedSuperSlot.HighlightEquipped();
			SetAsUnequip();
		}
	}

	public void SetAsEquip()
    {
        txt_btn_equip.text = TextDatabase.GetText("[teamupScreen_btn_team]");
    }
	public void SetAsUnequip()
	{
		txt_btn_equip.text = TextDatabase.GetText("[teamupScreen_btn_dismiss]");
	}

	public void ShowDogInfo(DogRace race)
    { 
        
	}

	public void ShowDetailedDogInfo(DogRace race)
    {
        
    }

	/// <summary>
	/// equipped chooses the direction. If false, race goes into the first empty slot, and the
	/// method returns false when no slot is empty. If true, race is removed if it is present. The
	/// return value only reports that a matching slot was found; EquipDog returns without change
	/// when race already fills a slot.
	/// </summary>
	public bool TryEquipDog(DogRace race, bool equipped = false)
    {
		bool equiped = false;

		if (!equipped)
		{
			for (int i = 0; i < equippedDogs.Count; i++)
			{
				if (equippedDogs[i] == DogRace.none)
				{
					equiped = true;
					EquipDog(race, i);
					break;
				}
			}
		}
		else
        {
			for (int i = 0; i < equippedDogs.Count; i++)
			{
				if (equippedDogs[i] == race)
				{
					equiped = true;
					UnequipDog(race);
					break;
				}
			}
		}
		return equiped;
	}
	/// <summary>
	/// Starts a two-step equip: it focuses the first passive slot and makes every slot clickable.
	/// SelectEquipSlot finishes the equip and CancelChoosing backs out of it.
	/// </summary>
	public void ChooseEquipSlot(DogRace race)
    {
		tempSelectedDog = race;
		StartCoroutine(SelectGameObject(equippedPassivesSlots[0].gameObject));

		for (int i = 0; i < equippedPassivesSlots.Count; i++)
		{
			equippedPassivesSlots[i].active = true;
		}


		choosing = true;
	}
    /// <summary>
    /// Clearing the selection first and setting it after the frame ends makes the EventSystem treat
    /// obj as a new selection, even if it was already selected.
    /// </summary>
    IEnumerator SelectGameObject(GameObject obj)
    {
        //Clear selection first
        EventSystem.current.SetSelectedGameObject(null);

        //Wait until the end of Frame
        yield return new WaitForEndOfFrame();

        EventSystem.current.SetSelectedGameObject(obj);
    }

	/// <summary>
	/// Closes the slot choice and places the waiting race in the chosen index, replacing any dog
	/// already there.
	/// </summary>
	public void SelectEquipSlot(int index)
    {
		for (int i = 0; i < equippedPassivesSlots.Count; i++)
		{
			equippedPassivesSlots[i].active = false;
		}
		
		EquipDog(tempSelectedDog, index);
		tempSelectedDog = DogRace.none;
	}

	public void SelectSlot(DogRace race)
    {
		StartCoroutine(SelectGameObject(dogSlots[race].gameObject));
	}

	/// <summary>
	/// Does nothing if race already fills any slot. Otherwise the current occupant is removed
	/// through UnequipDog, with its own animation and sound. For example, EquipDog(Y, 0) on
	/// [Barbet, X] removes Barbet and puts Y in slot 0, and the unequip flight plays before Y's
	/// equip flight.
	/// </summary>
	public void EquipDog(DogRace race, int equipIndex)
    {
		for (int i = 0; i < equippedDogs.Count; i++)
		{
			if (equippedDogs[i] == race)
			{
				return;
			}
		}

		if(equippedDogs[equipIndex] != DogRace.none)
        {
			UnequipDog(equippedDogs[equipIndex]);
		}

		equippedDogs[equipIndex] = race;
		equippedPassivesSlots[equipIndex].dogButton.SetAssignedDog(race);

		if (DogEquipHandler.instance != null)
		{
			DogEquipHandler.instance.SetPassive(race, equipIndex);
		}
		
		dogSlots[race].SetAsEquipped();
		RefreshEquipHighlight(race);

		SetAnimation(dogSlots[race].dogButton.draggableContainer, equippedPassivesSlots[equipIndex], dogSlots[race].dogButton);
		SoundEffectsHandler.instance.Play2DSfx(sfx_equipDog);
	}
	public void UnequipDog(DogRace race)
    {
		int equipedIndex = -1;

		// Only the first matching slot is cleared. If race is not found, the method returns before
		// DogEquipHandler, the animation queue or the sound are touched.
		for (int i = 0; i < equippedDogs.Count; i++)
		{
			if (equippedDogs[i] == race)
			{
				equipedIndex = i;
				equippedPassivesSlots[i].Unequip();
				equippedDogs[i] = DogRace.none;

				dogSlots[race].SetAsUnequipped();
				break;
			}
		}

		if (equipedIndex == -1)
			return;

		if (DogEquipHandler.instance != null)
		{
			DogEquipHandler.instance.SetPassive(DogRace.none, equipedIndex);
		}

		if (equipedIndex != -1)
		{
			SetAnimation(dogSlots[race].dogButton.draggableContainer, equippedPassivesSlots[equipedIndex], null, dogSlots[race].dogButton);
		}


		RefreshEquipHighlight(DogRace.none);
		SoundEffectsHandler.instance.Play2DSfx(sfx_unequipDog);

		if (world == GameWorlds.FirstUplink && level == GameLevels.level5 && race == DogRace.Barbet)
        {
			vitalMessageUnequip.gameObject.SetActive(true);
        }
	}

	/// <summary>
	/// Works as a toggle. Passing the race that is already equipped clears the super. Any other
	/// race replaces the current one, first marking the old button unequipped and queuing an
	/// unequip flight ahead of the equip flight.
	/// </summary>
	public void EquipSuper(DogRace race)
    {
		if (equippedSuper != DogRace.none)
		{
			dogSlots[equippedSuper].SetAsUnequipped();
			SetAnimation(dogSlots[race].dogButton.draggableContainer, equippedSuperSlot, null, dogSlots[race].dogButton);
		}

		// When the super is toggled off, the super slot keeps its assigned race.
		if (race == equippedSuper)
        {
			equippedSuper = DogRace.none;
			if (DogEquipHandler.instance != null) DogEquipHandler.instance.SetSuper(DogRace.none);
			return;
		}

		equippedSuper = race;
		equippedSuperSlot.dogButton.SetAssignedDog(race);
		dogSlots[race].SetAsEquipped();

		if (DogEquipHandler.instance != null)
		{
			DogEquipHandler.instance.SetSuper(race);
		}

		SetAnimation(dogSlots[race].dogButton.draggableContainer, equippedSuperSlot, dogSlots[race].dogButton);
		SoundEffectsHandler.instance.Play2DSfx(sfx_equipDog);
	}

	/// <summary>
	/// Gives focus back to the selected dog's list button only when a slot choice is in progress.
	/// </summary>
	public void CancelChoosing()
    {
		if (choosing)
        {
			StartCoroutine(SelectGameObject(dogSlots[currentSelectedDog].gameObject));
			choosing = false;
		}
    }

	/// <summary>
	/// UI_OverworldLevelPreview.instance.inScreen blocks a second overlay; it is set here so that a
	/// later call returns early.
	/// </summary>
	public void ShowInfoModal()
	{
		if (UI_OverworldLevelPreview.instance.inScreen)
			return;

		skillModalInfo.SetDog(currentSelectedDog);
		skillModal.gameObject.SetActive(true);
		UI_OverworldLevelPreview.instance.inScreen = true;
	}


	/// <summary>
	/// One queued mugshot flight. Exactly one of slotToEquip and slotToUnequip is set, and it
	/// decides the direction and whether the slot mugshot is revealed at the end.
	/// </summary>
	class EquipPreviewAnimation
    {
		public RectTransform mugshot;
		public GameObject mugshotToActivate;
		public UI_preview_dogButton slotToEquip;
		public UI_preview_dogButton slotToUnequip;
		public float timeCounter;
	}
}
