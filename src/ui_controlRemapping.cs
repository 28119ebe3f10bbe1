/*
 * Rebinds player 0's actions on the selected controller's Default/Default map using Rewired's
 * InputMapper. OnEnable configures the mapper, subscribes to its events and fills every row from
 * the current map. A row click waits 0.1 s of real time, then starts listening and replaces the
 * row's current binding. Meanwhile UI maps are disabled and an overlay is shown. After a mapping,
 * a protected conflict or a stop, the overlay and the listening flag clear 0.1 s later, and a
 * mapping redraws the rows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class ui_controlRemapping : MonoBehaviour
{
    public static ui_controlRemapping instance;

    public GameObject whileListening;

    public bool listening;

    /// <summary>
    /// Rows in inspector order; Awake writes each row's position into its index.
    /// </summary>
    public List<ui_controlButtonRemapping> mapping;

    InputMapper inputMapper = new InputMapper();

    const string category = "Default";
    const string layout = "Default";
    const string uiCategory = "UI";

    int selectedControllerId = 0;

    /// <summary>
    /// Together with selectedControllerId, picks joystick 0 as the controller being remapped.
    /// </summary>
    ControllerType selectedControllerType = ControllerType.Joystick;

    Rewired.InputMapper.ConflictFoundEventData conflictData;

    Rewired.Player player { get { return ReInput.players.GetPlayer(0); } }
    Rewired.ControllerMap controllerMap
    {
        get
        {
            // Null when that controller is not connected; RedrawUI and StartListeningDelayed check
            // for this.
            if (controller == null) return null;
            return player.controllers.maps.GetMap(controller.type, controller.id, category, layout);
        }
    }

    Rewired.Controller controller
    {
        get
        {
            return player.controllers.GetController(selectedControllerType, selectedControllerId);
        }
    }

    private void Awake()
    {
        instance = this;
        for(int i = 0; i < mapping.Count; i++) {
 
            mapping[i].index = i;
        }
    }

    private void OnEnable()
    {
        // When Rewired is not ready, this enable sets up nothing and leaves the rows as they were.
        if(!ReInput.isReady)
        {
            return;
        }

        // Setup the input mapper
        inputMapper.options.timeout = 5f;
        // Mouse axes are ignored so moving the mouse cannot become a binding.
        inputMapper.options.ignoreMouseXAxis = true;
        inputMapper.options.ignoreMouseYAxis = true;

        ReInput.ControllerConnectedEvent += OnControllerChanged;
        ReInput.ControllerDisconnectedEvent += OnControllerChanged;

        inputMapper.InputMappedEvent += OnInputMapped;
        inputMapper.ConflictFoundEvent += OnConflictFound;
        inputMapper.StoppedEvent += OnStopped;

        RedrawUI();
    }

    private void RedrawUI()
    {
        int acMap = -1;
        string elementMap = "";
        for (int i = 0; i < mapping.Count; i++)
        {
            acMap = -1;
            elementMap = "";
            // Only the first element map for the action is used; an unbound action gets an empty
            // label and -1.
            if (controllerMap != null) foreach (var actionElement in controllerMap.ElementMapsWithAction(mapping[i].actionId))
            {
                elementMap = actionElement.elementIdentifierName;
                acMap = actionElement.id;
                break;
            }
            mapping[i].SetButtonText(elementMap);
            mapping[i].SetActionElementMap(acMap);
        }
    }

    public void OnInputFieldClicked(int index, int actionElementMapToReplaceId)
    {
        StartCoroutine(StartListeningDelayed(index, actionElementMapToReplaceId));
    }

    IEnumerator StartListeningDelayed(int index, int actionElementMapToReplaceId)
    {
        // Real-time waiting keeps working while game time is paused.
        yield return new WaitForSecondsRealtime(0.1f);
        if (controllerMap == null) yield break;

        // The first argument carries the row's actionId, which OnInputFieldClicked passes in.
        inputMapper.Start(new InputMapper.Context()
        {
            actionId = index,
            controllerMap = controllerMap,
            actionRange = AxisRange.Full,
            actionElementMapToReplace = controllerMap.GetElementMap(actionElementMapToReplaceId)
        });
        // UI maps stay off while listening so the captured press does not also navigate; OnStopped
        // turns them back on.
        player.controllers.maps.SetMapsEnabled(false, uiCategory);

        whileListening.SetActive(true);

        listening = true;
    }

    private void OnControllerChanged(ControllerStatusChangedEventArgs args)
    {
    }

    private void OnInputMapped(InputMapper.InputMappedEventData data)
    {
        RedrawUI();

        StartCoroutine(FinishInputMapped());
    }

    IEnumerator FinishInputMapped()
    {
        yield return new WaitForSecondsRealtime(0.1f);

        whileListening.SetActive(false);

        listening = false;
    }

    private void OnConflictFound(Rewired.InputMapper.ConflictFoundEventData data)
    {
        conflictData = data;

        // Protected conflicts cancel the assignment and end listening; any other conflict replaces
        // the existing binding.
        if (data.isProtected)
        {
            conflictData.responseCallback(InputMapper.ConflictResponse.Cancel);

            StartCoroutine(FinishInputMapped());
        }
        else
        {
            conflictData.responseCallback(InputMapper.ConflictResponse.Replace);
        }        
    }

    private void OnStopped(Rewired.InputMapper.StoppedEventData data)
    {
        player.controllers.maps.SetMapsEnabled(true, uiCategory);        

        StartCoroutine(FinishInputMapped());
    }
}

/// <summary>
/// Serializable pairing of an action id with its row.
/// </summary>
[System.Serializable]
public class ControllRemapping
{
    public int actionId;
    public ui_controlButtonRemapping map;
}
