using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene singleton that shows the overworld tips it receives one after another on a tip card.
/// readingMessage is true from the first tip received until the last one is confirmed; the van
/// does not move meanwhile.
/// </summary>
public class UIOverworldMessagesHandler : MonoBehaviour
{
    public static UIOverworldMessagesHandler instance;

    public UIOverworldTips tipCard;

    public bool readingMessage { get; private set; }

    private Queue<Tip> messages = new Queue<Tip>();

    private void Awake()
    {
        instance = this;
    }

    public void ReceiveMessages(Tip tip)
    {
        messages.Enqueue(tip);
        readingMessage = true;
    }

    /// <summary>
    /// The card says it was confirmed once its exit animation ends; then it is hidden and the next
    /// tip, if any, is shown on it.
    /// </summary>
    private void Update()
    {
        if (!readingMessage)
        {
            return;
        }

        if (tipCard.gameObject.activeSelf)
        {
            if (!tipCard.confirm)
            {
                return;
            }
            tipCard.gameObject.SetActive(false);
        }

        if (messages.Count > 0)
        {
            tipCard.SetTip(messages.Dequeue());
            tipCard.gameObject.SetActive(true);
        }
        else
        {
            readingMessage = false;
        }
    }
}
