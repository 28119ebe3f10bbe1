/*
 * Presents objectives in two stages. AddObjective shows a popup at once and queues the objective,
 * and Update moves queued ones into the container list after timeToMoveToContainer seconds, with
 * the first entry showing its title. Completion marks a listed entry and removes it two seconds
 * later. An objective completed while still queued is remembered in completedObjectives and
 * removed once it reaches the list. Timed message popups are tracked separately in queuedMessages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectiveUI : MonoBehaviour
{
    public static ObjectiveUI instance;
    public ObjectiveUIContainer objectiveContainer;
    public GameObject container;
    public ObjectiveModal objectiveModal;
    public ObjectiveModal messageModal;
    public GameObject modalContainer;
    public float timeToMoveToContainer = 3.5f;
    private float timeToMoveToContainerCounter;
    private float timeToMessage = 3f;


    /// <summary>
    /// objectives holds listed entries by id. queue and queuedObjectives hold waiting objectives by
    /// id and in arrival order, so both must change together.
    /// </summary>
    private Dictionary<string, ObjectiveUIContainer> objectives;
    private Dictionary<string, Objective> queue;
    private List<string> queuedObjectives;
    private List<string> completedObjectives;

    private List<ObjectiveMessage> queuedMessages;
    private float timeToMessageCounter;
    private void Awake()
    {
        instance = this;
        objectives = new Dictionary<string, ObjectiveUIContainer>();
        queue = new Dictionary<string, Objective>();
        queuedObjectives = new List<string>();
        completedObjectives = new List<string>();
        queuedMessages = new List<ObjectiveMessage>();

    }

    private void Update()
    {
        if (queue.Count > 0)
        {
            timeToMoveToContainerCounter -= Time.deltaTime;
            if (timeToMoveToContainerCounter <= 0)
            {
                AddToContainer(queue[queuedObjectives[0]]);
                queue.Remove(queuedObjectives[0]);
                queuedObjectives.RemoveAt(0);
            }
        }
        if(queuedMessages.Count > 0)
        {
            for(int i = 0; i < queuedMessages.Count; ++i)
            {
                // Only the timer record is dropped when it runs out; the popup instantiated in
                // ShowMessage is not referenced here.
                queuedMessages[i].timer -= Time.deltaTime;
                if(queuedMessages[i].timer <= 0)
                {
                    queuedMessages.RemoveAt(i);
                }
            }
        }

        if(completedObjectives.Count > 0)
        {
            // Tries one id per frame. RemoveObjectiveCompleted does nothing until that objective
            // has reached the list, so later ids wait behind it.
            RemoveObjectiveCompleted(completedObjectives[0]);
        }
    }

    public void ShowMessage(string message)
    {
        ObjectiveModal m = Instantiate(messageModal);


        m.txt_objective.text = TextDatabase.GetText(message);
        m.gameObject.transform.SetParent(modalContainer.transform);
        m.transform.localPosition = Vector3.zero;
        m.transform.localScale = Vector3.one;
        m.gameObject.SetActive(true);

        ObjectiveMessage om = new ObjectiveMessage();
        om.message = message;
        om.timer = timeToMessage;
        queuedMessages.Add(om);

    }

    public void AddObjective(Objective objective)
    {
        if (queue.ContainsKey(objective.id) || objectives.ContainsKey(objective.id))
        {
            return;
        }
        ObjectiveModal m = Instantiate(objectiveModal);


        m.txt_objective.text = TextDatabase.GetText(objective.description);
        m.gameObject.transform.SetParent(modalContainer.transform);
        m.transform.localPosition = Vector3.zero;
        m.transform.localScale = Vector3.one;
        m.gameObject.SetActive(true);

        queue.Add(objective.id, objective);
        queuedObjectives.Add(objective.id);

        // Any add restarts the full wait. For example, with the default 3.5, adds at 0 and 1
        // seconds move the first at 4.5 seconds and the second on the next frame.
        if(timeToMoveToContainerCounter != timeToMoveToContainer)
        {
            timeToMoveToContainerCounter = timeToMoveToContainer;
        }
    }

    public void AddToContainer(Objective objective)
    {
        ObjectiveUIContainer o = Instantiate(objectiveContainer);
        o.id = objective.id;
        o.SetDescription(TextDatabase.GetText(objective.description));
        objectives.Add(objective.id, o);
        o.gameObject.transform.SetParent(container.transform);
        o.transform.localScale = Vector3.one;

        // Only the container's first child shows its title.
        if(container.transform.childCount == 1)
        {
            o.ShowObjectiveTitle();
        }

    }

    public void CompleteObjective(string index)
    {
        if (objectives.ContainsKey(index))
        {
            objectives[index].Complete();
        }
        else
        {
            completedObjectives.Add(index);
        }
        // After two seconds RemoveObjective drops the entry if it is listed by then; otherwise it
        // changes nothing.
        StartCoroutine(ChanceToRemoveObjective(index));
    }

    private IEnumerator ChanceToRemoveObjective(string index)
    {
        yield return new WaitForSeconds(2);
        RemoveObjective(index);
    }

    public void RemoveObjective(string index)
    {
        if (objectives.ContainsKey(index))
        {
            objectives[index].Complete();
            // Unparenting first keeps childCount and GetChild(0) below from counting the removed
            // entry, so the title passes to the next one.
            objectives[index].transform.SetParent(null);
            Destroy(objectives[index]);
            objectives.Remove(index);

            if (container.transform.childCount > 0)
            {
                container.transform.GetChild(0).GetComponent<ObjectiveUIContainer>().ShowObjectiveTitle();
            }
        }
    }
    public void RemoveObjectiveCompleted(string index)
    {
        if (objectives.ContainsKey(index))
        {
            objectives[index].Complete();
            objectives[index].transform.SetParent(null);
            Destroy(objectives[index]);
            objectives.Remove(index);
            // Removes the front id, which is the one Update passed in.
            completedObjectives.RemoveAt(0);
            if (container.transform.childCount > 0)
            {
                container.transform.GetChild(0).GetComponent<ObjectiveUIContainer>().ShowObjectiveTitle();
            }
        }
    }

    public class ObjectiveMessage
    {
        public string message;
        public float timer;

    }

}
