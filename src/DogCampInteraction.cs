/*
 * Spawns one camp dog of the configured race when save data marks it unlocked, and runs the
 * petting and renaming interaction with a player who walks into its trigger. The dog's record
 * comes from the passive list, or else the super list, and its actor is loaded asynchronously, so
 * doggo stays null until OnLoadDoggo runs and the triggers ignore players until then. Entering the
 * trigger claims the interaction for that one player and shows the prompt. Update then walks the
 * player to an interaction point, plays a reaction and, after timeToHeart seconds, spawns a heart
 * and reports the pet to DogCampController. Pressing Y instead opens a confirmation modal that
 * leads to the naming screen.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

#pragma warning disable 0414 // private field assigned but not used.

public class DogCampInteraction : MonoBehaviour
{
	public DogRace race;

	[Header("Prefabs")]
	public RectTransform interactionUI;

	public GameObject heart;

	[Header("Positions")]
	public Transform dogSpawnPoint;
	public Transform leftBigInteractionPoint;
	public Transform rightBigInteractionPoint;
	public Transform leftSmallInteractionPoint;
	public Transform rightSmallInteractionPoint;

	public bool faceLeftOnStart;

	[Header("Times")]
	public float timeToHeart;
	/// <summary>
	/// Seconds since the player reached the interaction point; reset to zero each time a pet starts
	/// and compared against timeToHeart.
	/// </summary>
	float timeToHeartCounter;
	public float timePetting = 5;
	/// <summary>
	/// Player position stored when the last walk finished; if the player has not moved since,
	/// GoToNearestPoint skips the walk.
	/// </summary>
	Vector3 endPoint = Vector3.zero;
	/// <summary>
	/// Cleared when the race is locked, so both trigger handlers return at once.
	/// </summary>
	bool active = true;
	/// <summary>
	/// Where the prompt is placed; Vector3.zero means not computed yet, which PositionInteraction
	/// fills in because the dog may still be loading when Start runs.
	/// </summary>
	Vector3 posInteraction = Vector3.zero;

	[Header("Debug")]
	public DogActor doggo;
	public bool debugMode;

	Player player;
	Actor playerActor;

	public bool petting { get; set; }
	bool interacting;
	bool playerMoving;
	bool hearting;
	/// <summary>
	/// Hearts given by this instance so far; GiveHearto uses it to choose between Confirm and Bark.
	/// </summary>
	int countHearts;

	DogRecord record;

	/// <summary>
	/// Seconds left during which Update returns without reading input.
	/// </summary>
	float interactionDelay;

	/// <summary>
	/// Set by Pet so that the next Update starts a pet as if Confirm had been tapped.
	/// </summary>
	bool petThatDog;

	/// <summary>
	/// True while the rename confirmation modal is open, so a second Y press does not create
	/// another modal.
	/// </summary>
	bool inModal;

	void Start()
	{
		// With no save instance and debug mode off, nothing is spawned and the object stays
		// active, but with no dog the triggers ignore players.
		if (DogDataSave.instance != null || debugMode)
		{
			if ((DogDataSave.instance != null && DogDataSave.instance.IsDogUnlocked(race)) || debugMode)
			{
				SpawnDog();
			}
			else
			{
				active = false;
				gameObject.SetActive(false);
			}
		}

		if (doggo != null)
		{
			// Small dogs get the prompt 2 units above them and others 1.5, both shifted 0.05
			// toward negative z.
			if (record.size == DogSize.small)
			{
				posInteraction = doggo.transform.position + Vector3.up * 2 + Vector3.back * 0.05f;
			}
			else
			{
				posInteraction = doggo.transform.position + Vector3.up * 1.5f + Vector3.back * 0.05f;
			}
		}
	}

	void SpawnDog()
	{
		DogRecord dogRecord = null;

		// The super list is searched only when the passive list is missing or has no record for
		// this race.
		if (DogListPassive.instance != null)
		{
			dogRecord = DogListPassive.instance.GetDog(race);
		}

		if (dogRecord == null && DogListSuper.instance != null)
		{
			dogRecord = DogListSuper.instance.GetDog(race);
		}

		if (dogRecord != null)
		{
			record = dogRecord;
			if (dogRecord.dogActorAdress != null)
			{
				// Loading is asynchronous; the dog appears later, in OnLoadDoggo.
				Addressables.LoadAssetAsync<GameObject>(dogRecord.dogActorAdress).Completed += OnLoadDoggo;
			}
		}
	}

	void OnLoadDoggo(UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationHandle<GameObject> obj)
	{
		DogActor prefab = obj.Result.GetComponent<DogActor>();
		doggo = Instantiate(prefab);
		doggo.transform.position = dogSpawnPoint.position;
		doggo.facePlayer = false;
		doggo.gameObject.SetActive(true);
		// Parenting after placement keeps the dog's world position and makes it move and
		// deactivate with this object.
		doggo.transform.parent = transform;

		if (faceLeftOnStart)
		{
			doggo.characterBehaviour.FaceLeft();
		}
		else
		{
			doggo.characterBehaviour.FaceRight();
		}

		DogCampController.instance.dogCampLoaded = true;
	}

	void Update()
	{
		// While the delay is positive the whole frame is skipped, including the walk check and the
		// heart timer.
		if (interactionDelay > 0)
		{
			interactionDelay -= Time.deltaTime;
			return;
		}

		if (interacting)
		{
			// With one player the shared buffer is read; otherwise the buffer of the player who
			// entered the trigger, found by its playerId.
			if (InputBuffer.instance.numPlayers == 1)
			{
				if (InputBuffer.instance.buffer[0].tapButtons.Contains(CommandButtons.Confirm) || petThatDog)
				{
					// A pet starts only when none is running and the player's actor is in an
					// activable frame; the InputBuffer is disabled while the player walks.
					if (!petting && playerActor.activable_frame)
					{
						petThatDog = false;

						GoToNearestPoint();
						InputBuffer.instance.enabled = false;
						timeToHeartCounter = 0;
						doggo.StandBy();
						interactionUI.gameObject.SetActive(false);
					}
				}

				// Setting petting before NameDog keeps Confirm from starting a pet while the modal
				// is up.
				if (InputBuffer.instance.buffer[0].Contains(CommandButtons.Y) && !petting && playerActor.activable_frame)
				{
					petting = true;
					NameDog();
				}
			}
			else
			{
				if (InputBuffer.instance.buffers[player.playerInput.playerId][0].tapButtons.Contains(CommandButtons.Confirm) || petThatDog)
				{
					if (!petting && playerActor.activable_frame)
					{
						petThatDog = false;

						GoToNearestPoint();
						InputBuffer.instance.enabled = false;
						timeToHeartCounter = 0;
						doggo.StandBy();
						interactionUI.gameObject.SetActive(false);
					}
				}

				if (InputBuffer.instance.buffers[player.playerInput.playerId][0].Contains(CommandButtons.Y) && !petting && playerActor.activable_frame)
				{
					petting = true;
					NameDog();
				}
			}

			if (playerMoving)
			{
				// Arrival is detected once the character stops going to its point; the stored
				// position lets a repeat pet from the same spot skip the walk.
				if (!player.characterBehaviour.goingToPoint)
				{
					playerMoving = false;
					endPoint = player.transform.position;
					FaceDog();
					player.GetComponent<SpriteLayerOrder>().sortingLayer = 0;

					if (record.size == DogSize.small)
					{
						player.characterBehaviour.ExecuteCelebrate();
					}
					else
					{
						player.characterBehaviour.ExecuteSurprise();
					}

					hearting = true;

					petting = true;
				}
			}

			if (hearting)
			{
				timeToHeartCounter += Time.deltaTime;

				// Example: with timeToHeart 1, the heart comes on the first frame at least one
				// second after arrival.
				if (timeToHeartCounter >= timeToHeart)
				{
					hearting = false;
					GiveHearto();
				}
			}
		}
	}

	public void Pet()
	{
		// Only raises a flag; the pet itself starts in a later Update, once any delay is over,
		// while a player is interacting and in an activable frame.
		petThatDog = true;
	}

	void GoToNearestPoint()
	{
		// Already at the last end point: marking the player as moving lets the next Update see the
		// character idle and treat it as arrival.
		if (player.transform.position == endPoint)
		{
			playerMoving = true;
			return;
		}

		if (record.size == DogSize.small)
		{
			// With both points present the closer one is chosen, and a tie goes to the right one;
			// with only one present the player goes there, and with none no walk is ordered.
			if (leftBigInteractionPoint != null && rightBigInteractionPoint != null)
			{
				// compare distance to point a and point b
				if (Vector3.Distance(leftBigInteractionPoint.position, player.transform.position) < Vector3.Distance(rightBigInteractionPoint.position, player.transform.position))
				{
					player.characterBehaviour.GoToPoint(leftBigInteractionPoint.position);
				}
				else
				{
					player.characterBehaviour.GoToPoint(rightBigInteractionPoint.position);
				}
			}
			else
			{
				if (leftBigInteractionPoint != null)
				{
					player.characterBehaviour.GoToPoint(leftBigInteractionPoint.position);
				}

				if (rightBigInteractionPoint != null)
				{
					player.characterBehaviour.GoToPoint(rightBigInteractionPoint.position);
				}
			}
		}
		else
		{
			if (leftSmallInteractionPoint != null && rightSmallInteractionPoint != null)
			{
				// compare distance to point a and point b
				if (Vector3.Distance(leftSmallInteractionPoint.position, player.transform.position) < Vector3.Distance(rightSmallInteractionPoint.position, player.transform.position))
				{
					player.characterBehaviour.GoToPoint(leftSmallInteractionPoint.position);
				}
				else
				{
					player.characterBehaviour.GoToPoint(rightSmallInteractionPoint.position);
				}
			}
			else
			{
				if (leftSmallInteractionPoint != null)
				{
					player.characterBehaviour.GoToPoint(leftSmallInteractionPoint.position);
				}

				if (rightSmallInteractionPoint != null)
				{
					player.characterBehaviour.GoToPoint(rightSmallInteractionPoint.position);
				}
			}
		}

		playerMoving = true;
	}

	void FaceDog()
	{
		// The player turns left when the dog is further left, otherwise right, including when both
		// share the same x.
		if (doggo.transform.position.x < player.transform.position.x)
		{
			player.characterBehaviour.FaceLeft();
		}
		else
		{
			player.characterBehaviour.FaceRight();
		}
	}

	void GiveHearto()
	{
		GameObject hearto = EffectsPool.instance.GetEffect(heart);
		hearto.transform.position = doggo.transform.position + Vector3.up;
		hearto.SetActive(true);

		countHearts++;

		// Every third heart makes the dog Confirm and the others make it Bark: hearts 1 and 2
		// bark, heart 3 confirms.
		if (countHearts % 3 == 0)
		{
			doggo.Confirm();
		}
		else
		{
			doggo.Bark();
		}

		DogCampController.instance.SetCurrentInteraction(this);
		DogCampController.instance.PetDog(race);
	}

	public void UpdateDogInfo()
	{
		DogCampController.instance.SetDogData(race);
	}

	public void ShowInteraction()
	{
		PositionInteraction();
	}

	void OnTriggerEnter(Collider other)
	{
		// Ignored until the dog has loaded, when the race is locked, or while a player already
		// holds the interaction, so only the first player to enter is served.
		if (doggo == null) return;

		if (!active) return;

		if (player != null) return;

		Player p = other.GetComponent<Player>();
		if (p != null)
		{
			player = p;
			playerActor = player.GetComponent<Actor>();
			doggo.facePlayer = true;
			doggo.autonomous = false;
			doggo.Idle();

			PositionInteraction();

			interacting = true;

			DogCampController.instance.SetDogData(race);
			DogCampController.instance.ShowDogInfo();
			DogCampController.instance.SetInteractingWith(this);
		}
	}

	void PositionInteraction()
	{
		// Computed here when Start ran before the dog had loaded, using the same offsets as Start.
		if (posInteraction == Vector3.zero)
		{
			if (record.size == DogSize.small)
			{
				posInteraction = doggo.transform.position + Vector3.up * 2 + Vector3.back * 0.05f;
			}
			else
			{
				posInteraction = doggo.transform.position + Vector3.up * 1.5f + Vector3.back * 0.05f;
			}
		}

		if (interactionUI.position != posInteraction)
		{
			interactionUI.position = posInteraction;
		}

		interactionUI.gameObject.SetActive(true);
	}

	void NameDog()
	{
		if (inModal)
		{
			return;
		}

		if (doggo == null) return;

		// The game is paused in real time while the modal is up; both buttons go through
		// CancelModal, which lifts the pause.
		GeneralGameController.instance.RealTimePause(true);
		ModalHandler.instance.CreateModal();
		ModalHandler.instance.SetMessage("Are you sure you want to change the name?");
		ModalHandler.instance.SetOption1Text("Yes");
		ModalHandler.instance.SetOption2Text("No");
		ModalHandler.instance.SetButton1Action(() =>
		{
			NameDogConfirm();
		});
		ModalHandler.instance.SetButton2Action(() =>
		{
			CancelModal();
		});

		inModal = true;
	}

	void CancelModal()
	{
		ModalHandler.instance.RemoveModalWindow();
		GeneralGameController.instance.RealTimePause(false);
		inModal = false;
		// Clearing petting lets Confirm or Y start something again.
		petting = false;
	}

	void NameDogConfirm()
	{
		// CancelModal unpauses and clears petting, so both are set again straight after for the
		// naming screen; the 0.2 second delay keeps Update from reading input just after the modal
		// closes.
		CancelModal();

		GeneralGameController.instance.RealTimePause(true);

		SetInteractionDelay(0.2f);

		// hide interaction
		if (interactionUI.position == posInteraction)
		{
			interactionUI.gameObject.SetActive(false);
		}

		petting = true;

		DogCampController.instance.NamingDog(this);

		// The current name is read from save data and passed to the rename screen.
		DogData dogData = DogDataSave.instance.GetDogData(race);
		UI_RescueDog.instance.CallNameChange(record.dogRace, dogData.dogName);
	}

	void OnTriggerExit(Collider other)
	{
		if (!active)
		{
			return;
		}

		if (doggo == null)
		{
			return;
		}

		Player p = other.GetComponent<Player>();
		if (p != null)
		{
			// A different player leaving does not end the interaction held by the tracked player.
			if (player != null && player != p)
			{
				return;
			}

			doggo.facePlayer = false;
			doggo.autonomous = true;
			interacting = false;

			// Releasing the player lets the next one who enters claim the interaction; the prompt
			// is hidden only if it still sits at this dog's position.
			player = null;

			// hide interaction
			if (interactionUI.position == posInteraction)
			{
				interactionUI.gameObject.SetActive(false);
			}

			DogCampController.instance.HideDogInfo();
		}
	}

	public void SetInteractionDelay(float time)
	{
		// Update skips its frames, timers included, until this many seconds have passed.
		interactionDelay = time;
	}
}
