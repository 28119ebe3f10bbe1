/*
 * Cycles through a message list every delayPerMessages seconds of unscaled time, either in order
 * or at random, passing each message to the UITextRandomizer on this object through setText. An
 * override message can be shown once in between.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIListTextRandomizer : MonoBehaviour
{
    public List<string> messages;
    public float delayPerMessages;
    public bool randomize;
    public string messageOverwrite;

    private UITextRandomizer uitr;
    private float timeCounter;
    /// <summary>
    /// Index of the message shown on the next SetMessage call; it is advanced right after each
    /// display.
    /// </summary>
    private int messageIndex;

    private void Awake()
    {
        uitr = GetComponent<UITextRandomizer>();
        if (messages == null)
        {
            messages = new List<string>();
        }
    }

    private void Start()
    {
        if (randomize)
        {
            messageIndex = Random.Range(0, messages.Count);
        }
        // Any override set before Start is cleared, so the first message shown comes from the
        // list.
        messageOverwrite = "";
        SetMessage();
    }

    private void Update()
    {
        timeCounter += Time.unscaledDeltaTime;
        if (timeCounter > delayPerMessages)
        {
            SetMessage();
            timeCounter = 0;
        }
    }

    public void SetOverwriteMessage(string msg)
    {
        messageOverwrite = msg;
        SetMessage();
        // The override shows at once and gets a full delay before the next message.
        timeCounter = 0;
    }

    public void ClearMessages()
    {
        messages.Clear();
        messageIndex = 0;
    }

    public void AddMessage(string msg)
    {
        messages.Add(msg);
    }

    private void SetMessage()
    {
        if (messageOverwrite == "")
        {
            uitr.setText(messages[messageIndex]);
        }
        else
        {
            // The override still advances the index: with A, B, C and A already shown, an override
            // is followed by C.
            uitr.setText(messageOverwrite);
            messageOverwrite = "";
        }

        if (randomize)
        {
            if (messages.Count > 1)
            {
                int check = 0;
                // Random.Range with ints excludes the upper bound; rerolls until the pick differs
                // from messageIndex.
                do
                {
                    check = Random.Range(0, messages.Count);
                } while (check == messageIndex);
                messageIndex = check;

            }
            else
            {
                messageIndex = 0;
            }
        }
        else
        {
            messageIndex++;
            if (messageIndex >= messages.Count)
            {
                messageIndex = 0;
            }
        }
    }
}
