using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Builds the grid of dog records, wires pad navigation between them and keeps the selected and
/// confirmed races for other screens.
/// </summary>
public class UIDogListHandler : MonoBehaviour {

	public static UIDogListHandler instance;

	//assinged from editor
	public UIDogListRecord record;
	public GameObject container;
	public GameObject containerSupers;

	//the amount of records that should be displayed in one row, used for counting the rows
	public int recordsPerRow;

	//current selected dog used for access later
	public DogRace currentSelectedDogRace = DogRace.none;
	public DogRace currentConfirmedDogRace = DogRace.none;

	//order of the dogs, recreated from DogOrder when it exists
	[Header("Dogs order")]
	public List<DogRace> dogOrder;

	//list
	private EventSystem eventSystem;
	private List<UIDogListRecord> recordsList;
	private List<UIDogListRecord> recordsListSupers;
	//matrix
	private List<List<UIDogListRecord>> recordMatrix;

	//if we want to close all selection from order 2 on all the records, can't change after this was set first
	public bool blockMatrixSelection = false;
	public bool blockMatrixChange = false;

	//if debug mode all dogs are marked as assigned
	public bool debugMode = false;

	private void Awake() {
		instance = this;

		//recreate order list if there's a DogOrder wich is only created at awakening screens
		if(DogOrder.instance != null) {
			dogOrder = null;
			dogOrder = new List<DogRace>();
			if(DogOrder.instance.randomized) {
				for (int i = 0; i < DogOrder.instance.finalOrder.Count; i++) {
					dogOrder.Add(DogOrder.instance.finalOrder[i]);
				}
			}
			else {
				for (int i = 0; i < DogOrder.instance.originalOrder.Count; i++) {
					dogOrder.Add(DogOrder.instance.originalOrder[i]);
				}
            }
		}

		// Built in Awake so the matrix exists before OnEnable reads it.
		BuildDogList();
	}

	private void Start() {
		//cache the eventsystem
		eventSystem = EventSystem.current;
	}

	private void OnEnable() {
		//this doesn't work on the awake and needs the selected my be on the first OR the first from the list of assigned
		//we clean tha marked fo selected and select the first on list
		if(recordMatrix.Count > 0) {
			for (int i = 0; i < recordMatrix.Count; i++) {
				for (int j = 0; j < recordMatrix[i].Count; j++) {
					recordMatrix[i][j].SetDeselected();
				}
			}
            recordMatrix[0][0].canPlaySelected = false;
            recordMatrix[0][0].SetSelected(true);
            StartCoroutine(WaitOneFrame());
        }
		GeneralGameController.instance.inMenu = true;
	}

	private void OnDisable() {
		GeneralGameController.instance.inMenu = false;
	}

	IEnumerator WaitOneFrame() {
		yield return new WaitForEndOfFrame();
		// Selection is set again at end of frame; doing it only in OnEnable is not enough for the
		// EventSystem.
		EventSystem.current.SetSelectedGameObject(recordMatrix[0][0].gameObject);
		recordMatrix[0][0].SetSelected(true);
        recordMatrix[0][0].canPlaySelected = true;
    }

	//FUNCTIONS
	public void BuildDogList() {

		recordsList = new List<UIDogListRecord>();
		recordsListSupers = new List<UIDogListRecord>();
		bool hasAnySupers = false;

		for (int i = 0; i < dogOrder.Count; i++) {
			UIDogListRecord thisRecord = Instantiate(record);
			DogRace thisDogRace = dogOrder[i];
			thisRecord.SetAssignDog(thisDogRace);

			//passive dogs go in the main container, the rest in the supers one
			if(DogListPassive.instance.HasDog(thisDogRace)) {
				thisRecord.transform.SetParent(container.transform);
				recordsList.Add(thisRecord);
            }
			else {
				if(DogDataSave.instance.IsDogUnlocked(thisDogRace)) {
					hasAnySupers = true;
				}
				thisRecord.transform.SetParent(containerSupers.transform);
				recordsListSupers.Add(thisRecord);
			}
			thisRecord.transform.localScale = Vector3.one;

			//if it's not unlocked don't show the details and visuals but before we do it let's set them all into the tracking array for navigating
			if(!DogDataSave.instance.IsDogUnlocked(thisDogRace) && thisRecord.assignedDogRace != DogRace.Chihuahua) {
				thisRecord.SetLocked();
			}

			if(thisRecord.assignedDogRace == DogRace.Chihuahua) {
				thisRecord.SetSelected(false);
			}

			if(debugMode && thisRecord.assignedDogRace != DogRace.Chihuahua) {
				thisRecord.SetAsAssigned(true);
			}

			if(DogDataSave.instance.IsDogNew(thisDogRace)) {
				thisRecord.SetNew();
            }

		}

		//fill up the matrix
		recordMatrix = new List<List<UIDogListRecord>>();
		// Records are split into rows of recordsPerRow; e.g. 10 records with 4 per row give 3 rows
		// of 4, 4 and 2. The loop named column walks rows and row walks positions within a row.
		int rowCount = Mathf.CeilToInt(recordsList.Count / (float)recordsPerRow);
		for (int column = 0; column < rowCount; column++) {
			List<UIDogListRecord> thisRow = new List<UIDogListRecord>();
			for (int row = 0; row < recordsPerRow; row++) {
				if(((column * recordsPerRow) + row) >= recordsList.Count) {
					break;
				}
				thisRow.Add(recordsList[(column * recordsPerRow) + row]);
			}
			recordMatrix.Add(thisRow);
		}

		//fill up the supers rows
		if(hasAnySupers) {
			rowCount = Mathf.CeilToInt(recordsListSupers.Count / (float)recordsPerRow);
			for (int column = 0; column < rowCount; column++) {
				List<UIDogListRecord> thisRow = new List<UIDogListRecord>();
				for (int row = 0; row < recordsPerRow; row++) {
					if (((column * recordsPerRow) + row) >= recordsListSupers.Count) {
						break;
					}
					thisRow.Add(recordsListSupers[(column * recordsPerRow) + row]);
				}
				recordMatrix.Add(thisRow);
			}
		}
		else {
			containerSupers.SetActive(false);
		}


		//set navigation for each record row by row and column by column
		for (int column = 0; column < recordMatrix.Count; column++) {
			for (int row = 0; row < recordMatrix[column].Count; row++) {

				// selectOnUp, selectOnDown, selectOnLeft, or selectOnRight

				Navigation thisRecordNavigation = recordMatrix[column][row].btn_record.navigation;

				//if it has a previous row select that row same index on the up 
				if(column > 0 && row < recordMatrix[column - 1].Count) {
					thisRecordNavigation.selectOnUp = recordMatrix[column - 1][row].btn_record;
				}
				//if it has a next row select that row same index on the down
				if(column < recordMatrix.Count - 1 && row < recordMatrix[column + 1].Count) {
					thisRecordNavigation.selectOnDown = recordMatrix[column + 1][row].btn_record;
				}
				//if it has a previous column select it
				if(row > 0) {
					thisRecordNavigation.selectOnLeft = recordMatrix[column][row - 1].btn_record;
				}
				//if it has a next column select that
				if(row < recordMatrix[column].Count - 1) {
					thisRecordNavigation.selectOnRight = recordMatrix[column][row + 1].btn_record;
				}

				recordMatrix[column][row].btn_record.navigation = thisRecordNavigation;
			}
		}

		//select first record at first
		EventSystem.current.SetSelectedGameObject(recordMatrix[0][0].gameObject);
	}

	public void SelectRecordByRace(DogRace race) {
		if(race == DogRace.none) {
			// None selects the first passive record; this uses the eventSystem cached in Start, so
			// it must not be called before Start.
			eventSystem.SetSelectedGameObject(recordsList[0].gameObject);
			return;
		}
		for (int i = 0; i < recordsList.Count; i++) {
			if(recordsList[i].assignedDogRace == race) {
				eventSystem.SetSelectedGameObject(recordsList[i].gameObject);
                break;
			}
		}
	}

	/// <summary>
	/// Marks one record selected and all others deselected; blocked unless ignoreBlock overrides.
	/// </summary>
	public void SelectRecordInMatrix(UIDogListRecord record, bool ignoreBlock = false) {
		if(blockMatrixSelection && !ignoreBlock) {
			return;
		}

		for (int i = 0; i < recordMatrix.Count; i++) {
			for (int j = 0; j < recordMatrix[i].Count; j++) {
				if(recordMatrix[i][j] == record) {
					recordMatrix[i][j].SetSelected(false);
				}
				else {
					recordMatrix[i][j].SetDeselected();
				}
			}
		}
	}

	public void SelectRecordInMatrixUpgrade(UIDogListRecord record, bool ignoreBlock = false) {
		if (blockMatrixSelection && !ignoreBlock) {
			return;
		}

		for (int i = 0; i < recordMatrix.Count; i++) {
			for (int j = 0; j < recordMatrix[i].Count; j++) {
				if (recordMatrix[i][j] == record) {
					recordMatrix[i][j].SetUpgradeSelected();
				}
				else {
					recordMatrix[i][j].SetUpgradeDeselected();
				}
			}
		}
	}

	//when we want to set a dog equipped in those scenes
	public void SelectTempRecordByRace(DogRace race) {
		if(race == DogRace.none) {
			return;
		}

        // Only passive records are searched here, unlike SetAssignedDog which checks both lists.
        for (int i = 0; i < recordsList.Count; i++) {
            if (recordsList[i].assignedDogRace == race) {
                // Passes the current selected race, not the race argument.
                recordsList[i].SetTempDogRecord(currentSelectedDogRace);
				recordsList[i].SetSelected(false);
                break;
            }
        }
    }

	public void CleanUpAssigned() {
		for (int i = 0; i < recordsList.Count; i++) {
			recordsList[i].SetAsAssigned(false);
		}
		for (int i = 0; i < recordsListSupers.Count; i++) {
			recordsListSupers[i].SetAsAssigned(false);
		}
	}

	public void SetAssignedDog(DogRace race) {
		if (race == DogRace.none) {
			return;
		}

		for (int i = 0; i < recordsList.Count; i++) {
			if (recordsList[i].assignedDogRace == race) {
				recordsList[i].SetAsAssigned(true);
				break;
			}
		}

        for (int i = 0; i < recordsListSupers.Count; i++) {
            if (recordsListSupers[i].assignedDogRace == race) {
                recordsListSupers[i].SetAsAssigned(true);
                break;
            }
        }
    }

	public void SetSelectedDogRace(DogRace race) {
		currentSelectedDogRace = race;	
    }

	public void SetSelectedRecord(DogRace race) {
		bool found = false;
		for (int i = 0; i < recordMatrix.Count; i++) {
			for (int j = 0; j < recordMatrix[i].Count; j++) {
				if(recordMatrix[i][j].assignedDogRace == race) {
					EventSystem.current.SetSelectedGameObject(recordMatrix[i][j].gameObject);
					found = true;
					break;
				}
			}
			if(found) {
				break;
			}
		}
	}

	public void SetConfirmedDogRace(DogRace race) {
		currentConfirmedDogRace = race;
    }

	//requested externally to know the currently selected dog
	public DogRace GetSelectedDogRace(bool consume = true) {
		if(consume) {
			DogRace tempRace = currentSelectedDogRace;
			currentSelectedDogRace = DogRace.none;
			return tempRace;
		}
        return currentSelectedDogRace;
	}

	public DogRace GetConfirmedDogRace(bool consume = true) {
		if (consume) {
			DogRace tempRace = currentConfirmedDogRace;
			currentConfirmedDogRace = DogRace.none;
			return tempRace;
		}
		return currentConfirmedDogRace;
	}
}
