/*
 * Spawns the TJuan dog at a fixed point and runs a camp interaction where the player can pet it,
 * gossip with it or open van upgrades. Entering the trigger shows a prompt that LateUpdate keeps
 * above this object in screen space, and Confirm or Pet walks the player to the nearer interaction
 * point. On arrival, if the last petted dog was a Chihuahua, the player celebrates, stickers may
 * be granted once and a heart follows after timeToHeart seconds; otherwise the controller is told
 * of a pet with value 0 and no heart comes.
 */
using UnityEngine;
using System.Collections.Generic;

public class TJuanCampInteraction : MonoBehaviour
{
	[Header("Prefabs")]
	public DogActor TJuanPrefab;

	public GameObject interactionUI;
	GameObject myInteraction;
	public GameObject heart;

	[Header("Positions")]
	public Transform dogSpawnPoint;

	public Transform leftInteractionPoint;
	public Transform rightInteractionPoint;
	public Camera camera;
	public bool faceLeftOnStart;

	[Header("Functionality")]
	public GameObject dialogueRandomizer;
	public UI_VanUpgradeHandler vanUpgrade;

	[Header("Times")]
	public float timeToHeart;
	float timeToHeartCounter;
	public float timePetting = 5;

	public DogActor doggo;
	Player player;
	public bool talking { get; set; }
	public bool petting { get; set; }
	bool interacting;

	bool playerMoving;
	Vector3 endPoint;
	bool hearting;
	int countHearts;

	DogRecord record;

	float interactionDelay;

	bool success;

	void Start()
	{
		// Always spawned, with no unlock check.
		doggo = Instantiate(TJuanPrefab);
		doggo.facePlayer = false;
		doggo.transform.position = dogSpawnPoint.position;
		doggo.transform.parent = transform;

		if (faceLeftOnStart)
		{
			doggo.characterBehaviour.FaceLeft();
		}
		else
		{
			doggo.characterBehaviour.FaceRight();
		}

		// The prompt object is used as given, not instantiated, and starts hidden.
		myInteraction = interactionUI;
		myInteraction.SetActive(false);
	}

	void Update()
	{
		// While the delay is positive the whole frame is skipped, timers included.
		if (interactionDelay > 0)
		{
			interactionDelay -= Time.deltaTime;
			return;
		}

		if (interacting)
		{
			if (InputBuffer.instance.numPlayers == 1)
			{
				// A pet starts only when neither petting nor talking is already under way.
				if (InputBuffer.instance.buffer[0].tapButtons.Contains(CommandButtons.Confirm) && !petting && !talking)
				{
					Pet();
				}
			}
			else
			{
				// In multiplayer the buffer of the player inside the trigger is read.
				if (InputBuffer.instance.buffers[player.playerInput.playerId][0].tapButtons.Contains(CommandButtons.Confirm) && !petting && !talking)
				{
					Pet();
				}
			}

			if (playerMoving)
			{
				if (!player.characterBehaviour.goingToPoint)
				{
					playerMoving = false;
					endPoint = player.transform.position;
					FaceDog();
					player.GetComponent<SpriteLayerOrder>().sortingLayer = 0;

					// After a gossip walk nothing more happens on arrival.
					if (!talking)
					{
						if (DogCampController.instance.lastPettedDog == DogRace.Chihuahua)
						{
							player.characterBehaviour.ExecuteCelebrate();
							PetSuccessful();
							hearting = true;
						}
						else
						{
							GiveHeyto();
						}
						petting = true;
					}
				}
			}

			if (hearting)
			{
				timeToHeartCounter += Time.deltaTime;

				if (timeToHeartCounter >= timeToHeart)
				{
					hearting = false;
					GiveHearto();
				}
			}
		}
	}

	void LateUpdate()
	{
		if (interacting)
		{
			// Flooring the screen coordinates puts the prompt on whole pixels, three world units
			// above this object.
			Vector3 screenPos = camera.WorldToScreenPoint(transform.position + Vector3.up * 3);
			myInteraction.transform.position = new Vector3(Mathf.Floor(screenPos.x), Mathf.Floor(screenPos.y), 0);
		}
	}

	void PetSuccessful()
	{
		// The success flag lets the sticker check run once per instance; stickers are granted only
		// while TJuan's use count is below Global.stickersTeamupCount, which then sets it to that
		// count so later checks fail.
		if (!success)
		{
			success = true;

			if (DogDataSave.instance.GetDogUses(DogRace.TJuan) < Global.stickersTeamupCount)
			{
				List<DogRace> raceList = new List<DogRace>();
				raceList.Add(DogRace.TJuan);
				StickerFollower.instance.NewStickers(raceList);

				DogDataSave.instance.SetDogUsed(DogRace.TJuan, Global.stickersTeamupCount);
			}
		}
	}

	void GoToNearestPoint()
	{
		if (player.transform.position == endPoint)
		{
			playerMoving = true;
			return;
		}

		// With both points present the closer one is chosen, and a tie goes to the right one.
		if (leftInteractionPoint != null && rightInteractionPoint != null)
		{
			// compare distance to point a and point b
			if (Vector3.Distance(leftInteractionPoint.position, player.transform.position) < Vector3.Distance(rightInteractionPoint.position, player.transform.position))
			{
				player.characterBehaviour.GoToPoint(leftInteractionPoint.position);
			}
			else
			{
				player.characterBehaviour.GoToPoint(rightInteractionPoint.position);
			}
		}
		else
		{
			if (leftInteractionPoint != null)
			{
				player.characterBehaviour.GoToPoint(leftInteractionPoint.position);
			}

			if (rightInteractionPoint != null)
			{
				player.characterBehaviour.GoToPoint(rightInteractionPoint.position);
			}
		}

		playerMoving = true;
	}

	void FaceDog()
	{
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
		hearto.transform.position = transform.position + Vector3.up;
		hearto.SetActive(true);

		countHearts++;

		// Every third heart makes the dog Confirm and the others make it Bark.
		if (countHearts % 3 == 0)
		{
			doggo.Confirm();
		}
		else
		{
			doggo.Bark();
		}

		DogCampController.instance.SetCurrentInteraction(this);
		// The last argument is 1 for a pet that gives a heart and 0 in GiveHeyto.
		DogCampController.instance.PetTJuan(DogRace.TJuan, 1);
	}

	void GiveHeyto()
	{
		DogCampController.instance.SetCurrentInteraction(this);
		DogCampController.instance.PetTJuan(DogRace.TJuan, 0);
	}

	public void ShowInteraction()
	{
		myInteraction.SetActive(true);
	}

	void OnTriggerEnter(Collider other)
	{
		Player p = other.GetComponent<Player>();
		if (p != null)
		{
			// The latest player to enter becomes the one whose buffer is read in multiplayer.
			player = p;
			doggo.Idle();

			myInteraction.SetActive(true);

			interacting = true;
		}
	}

	void OnTriggerExit(Collider other)
	{
		// Any player leaving ends the interaction and hides the prompt.
		Player p = other.GetComponent<Player>();
		if (p != null)
		{
			myInteraction.SetActive(false);

			interacting = false;
		}
	}

	public void SetInteractionDelay(float time)
	{
		interactionDelay = time;
	}

	public void Pet()
	{
		GoToNearestPoint();
		InputBuffer.instance.enabled = false;
		timeToHeartCounter = 0;
		doggo.StandBy();
		myInteraction.SetActive(false);
	}

	public void Gossip()
	{
		// Gossip walks too, but it sets talking, so arrival starts no pet and Confirm is ignored.
		GoToNearestPoint();
		dialogueRandomizer.SetActive(true);
		InputBuffer.instance.enabled = false;
		DogCampController.instance.SetCurrentInteraction(this);
		DogCampController.instance.TalkToDog();
		talking = true;
		myInteraction.SetActive(false);
	}

	public void ShowVanUpgrades()
	{
		if (UI_WorkshopUpgrades.instance != null)
		{
			UI_WorkshopUpgrades.instance.ShowScreen();

			if (myInteraction != null)
			{
				myInteraction.SetActive(false);
			}

			// Clearing interacting stops input reading and prompt placement while the upgrade
			// screen is open.
			interacting = false;
		}
	}

	public void HideVanUpgrades()
	{
		player.gameObject.SetActive(true);
	}
}
