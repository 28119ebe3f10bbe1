/*
 * Shows dialogue lines on one of two mirrored panels, left or right, revealing each line's text
 * over time with optional size, speed and shake effects. Callers pass a single DialogueStructure
 * to SetDialogue or a list to SetDialogueQueue. Both stage the line in nextDialogue and call
 * ShowDialogue, which picks the panel, hides the other one, resets both text boxes and applies the
 * line's setup. Update then advances a per-line timer, reveals letters and runs realtime effects,
 * and calls HideDialogue on timeout or on a UISubmit press after the text is complete.
 * HideDialogue either pulls the next queued line through SetNextInQueue, or hides the panel and
 * clears currentDialogue one frame later. Start must run before any dialogue is set, because it
 * creates the queue and records the original text style.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FMODUnity;

public class DialogueUI : MonoBehaviour
{
    /// <summary>
    /// Set in both Awake and OnEnable, so it points to the most recently awakened or enabled
    /// DialogueUI.
    /// </summary>
    public static DialogueUI instance;

    [Header("Left Dialogue Panel")]
    public GameObject dialogueObject_left;
    public Animator dialogueAnimator_left;
    public GameObject dialogueMugshot_left;
    public GameObject dialogueContainer_left;
    public Text txt_dialogue_left;
    public Text txt_name_left;
    public Image img_dialogue_left;

    [Header("Right Dialogue Panel")]
    public GameObject dialogueObject_right;
    public Animator dialogueAnimator_right;
    public GameObject dialogueMugshot_right;
    public GameObject dialogueContainer_right;
    public Text txt_dialogue_right;
    public Text txt_name_right;
    public Image img_dialogue_right;

    // Current dialogue panel
    private GameObject current_dialogueObject;
    /// <summary>
    /// These alias the left or right fields that SetSide chose for currentDialogue. Every display
    /// method writes through them.
    /// </summary>
    private Animator current_dialogueAnimator;
    private GameObject current_dialogueMugshot;
    private GameObject current_dialogueContainer;
    private Text current_txt_dialogue;
    private Text current_txt_name;
    private Image current_img_dialogue;

    // Dialogue variables
    private DialogueStructure currentDialogue;
    private DialogueStructure nextDialogue;
    private List<DialogueStructure> dialogueQueue;
    /// <summary>
    /// Index of the next entry to take from dialogueQueue, not of the line on screen. It is
    /// advanced right after each entry is staged.
    /// </summary>
    private int queueIndex;

    /// <summary>
    /// Seconds the current line has been shown since its delay ran out. It drives the letter
    /// reveal, the shake curves and the timeout.
    /// </summary>
    private float dialogueTimeCounter;
    private float shakeTimeCounter;
    /// <summary>
    /// Throttles the shake so the text jumps to a new random offset at most every perShakeTime (0.1
    /// s), not every frame.
    /// </summary>
    private float perShakeTimeCounter;
    private float perShakeTime = 0.1f;
    private bool fullyDisplayed;
    /// <summary>
    /// Scales shakeMagnitude. At 0 the text stays at its original position; at 1 it may move up to
    /// 15 units on each axis.
    /// </summary>
    private float shakeMultiplier;
    private float shakeMultiplierPlus = 1.0f;
    private Vector2 shakeMagnitude = new Vector2(15.0f, 15.0f);

    // Effects Duration
    private float effectDuration;

    // Default values
    private Font dialogue_originalFont;
    /// <summary>
    /// Captured from the left text box in Start and applied to both sides by ResetDialogue, so the
    /// right box takes on the left box's base style.
    /// </summary>
    private FontStyle dialogue_originalFontStyle;
    private int dialogue_originalFontSize;
    private float dialogue_originalLineSpacing;
    private Color dialogue_originalColor;
    public float defaultDialogueShowSpeed = 5.0f;
    /// <summary>
    /// Divides the reveal time. At 5, the full text appears after effectDuration / 5 seconds.
    /// </summary>
    private float dialogue_showSpeed;
    public int smallSizeText = 32;
    public int bigSizeText = 80;

    [Header("Other settings")]
    public AudioSource audioSource;

    private Vector2 txt_dialogueOriginalPos_left;
    private Vector2 txt_dialogueOriginalPos_right;
    private Vector2 current_txt_dialogueOriginalPos;

    /// <summary>
    /// Pauses before ShowDialogue after a "change" trigger (new speaker) or a "next" trigger (same
    /// speaker), so the panel animation can play.
    /// </summary>
    private float timeToShowChange = 0.3f;
    private float timeToShowNext = 0.2f;
    /// <summary>
    /// True between SetNextInQueue and the delayed ShowDialogue. During that time Update skips
    /// timing and input for the outgoing line.
    /// </summary>
    private bool inQueue;

    /// <summary>
    /// Length of the shrink in HideDialogueAnim. Update starts the shrink once 0.15 s (this value
    /// plus 0.05) of the line remain.
    /// </summary>
    private float timeToHideText = 0.1f;
    private float timeToHideTextCounter;

    [EventRef]
    public string OnTextSoundEffect;
    [EventRef]
    public string OnNextSoundEffect;

    /// <summary>
    /// True when the next queued line has the same speaker, so hiding leaves the mugshot visible
    /// across the switch.
    /// </summary>
    public bool nextCharacterSame = false;

    public bool inDialogue = false;

    /// <summary>
    /// After CancelAllDialogue, SetDialogue ignores new lines until cancelCooldown seconds of
    /// unpaused time have passed.
    /// </summary>
    private bool justCanceled = false;
    private float cancelCooldown = 1.0f;
    private float cancelCooldownCounter;

    /// <summary>
    /// Kept so OnDisable and ShowDialogue can stop a pending delayed show or end-of-frame clear.
    /// </summary>
    private IEnumerator showCoroutine;
    private IEnumerator disableCoroutine;

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        instance = this;
    }

    private void OnDisable()
    {
        if (showCoroutine != null)
        {
            StopCoroutine(showCoroutine);
        }
        if (disableCoroutine != null)
        {
            StopCoroutine(disableCoroutine);
        }
    }

    void Start()
    {
        dialogue_originalFont = txt_dialogue_left.font;
        dialogue_originalFontStyle = txt_dialogue_left.fontStyle;
        dialogue_originalFontSize = txt_dialogue_left.fontSize;
        dialogue_originalLineSpacing = txt_dialogue_left.lineSpacing;
        dialogue_originalColor = txt_dialogue_left.color;
        dialogue_showSpeed = defaultDialogueShowSpeed;

        txt_dialogueOriginalPos_left = txt_dialogue_left.transform.localPosition;
        txt_dialogueOriginalPos_right = txt_dialogue_right.transform.localPosition;

        currentDialogue = null;
        dialogueQueue = new List<DialogueStructure>();
    }

    void Update()
    {
        // While paused nothing advances: not the cancel cooldown, the delay, the reveal timer or
        // input.
        if (GeneralGameController.instance.IsPaused())
        {
            return;
        }

        // Cooldown
        if (cancelCooldownCounter > 0.0f)
        {
            cancelCooldownCounter -= Time.deltaTime;

            if (cancelCooldownCounter <= 0.0f)
            {
                justCanceled = false;
            }
        }

        // inQueue excludes the gap where the old line waits for the next one to be shown.
        if (currentDialogue != null && currentDialogue.dialogueText != null && !inQueue)
        {
            // A positive delay counts down first while the panel stays hidden. When it crosses
            // zero, the panel parts and the text sound come on, and the reveal starts on the next
            // frame. The countdown changes the DialogueStructure object itself, so that object has
            // no delay if it is shown again.
            if (currentDialogue.delay > 0)
            {
                currentDialogue.delay -= Time.deltaTime;
                if (currentDialogue.delay <= 0)
                {
                    current_dialogueObject.SetActive(true);
                    current_dialogueMugshot.SetActive(true);
                    current_dialogueContainer.SetActive(true);

                    if (OnTextSoundEffect != null)
                    {
                        if (SoundEffectsHandler.instance != null)
                        {
                            SoundEffectsHandler.instance.PlaySfx(OnTextSoundEffect);
                        }
                    }
                }
            }
            else
            {
                // Show time counter
                dialogueTimeCounter += Time.deltaTime;

                // Read dialogue
                DisplayDialogue();

                // Do effects
                SetupRealtimeEffects();

                // Check if timed out
                if (dialogueTimeCounter >= currentDialogue.duration)
                {
                    HideDialogue();
                }

                // Example: for a 4 s line the shrink begins at 3.85 s, and HideDialogue runs at 4
                // s.
                if ((currentDialogue.duration - dialogueTimeCounter) <= (timeToHideText + 0.05f))
                {
                    HideDialogueAnim();
                }

                // Check for button
                if ( InputBuffer.instance.rewiredInput.GetButtonDown("UISubmit") )
                {
                    // The first press completes the text at once. A press after that ends the
                    // line, which either moves on to the next queued line or closes the panel.
                    if (!fullyDisplayed)
                    {
                        DisplayAllDialogue();
                    }
                    else
                    {
                        // Move to next dialogue
                        HideDialogue();

                        if (OnNextSoundEffect != null)
                        {
                            if (SoundEffectsHandler.instance != null)
                            {
                                SoundEffectsHandler.instance.PlaySfx(OnNextSoundEffect);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each frame, rebuilds the visible text from the full text and the elapsed time, until it
    /// matches the full text.
    /// </summary>
    void DisplayDialogue()
    {
        // Check if already all displayed
        if (currentDialogue.dialogueText != null && !fullyDisplayed)
        {
            string displayText = "";
            string fullText = TextDatabase.GetText(currentDialogue.dialogueText);
            // The letter count grows linearly and reaches the full text at effectDuration /
            // dialogue_showSpeed seconds. Example: a 5 s line has effectDuration 4, which at speed
            // 5 means 0.8 s, so at 0.4 s a 20-character text shows 10 letters.
            int letters = (int)((dialogueTimeCounter) / (effectDuration / dialogue_showSpeed) * fullText.Length);
            // Clamped so Substring never runs past the end once the reveal time is exceeded.
            letters = letters > fullText.Length ? fullText.Length : letters;

            // First get the safe square
            if (currentDialogue.separateBySpaces)
            {
                // The cut moves forward to the next space at or after the letter count, so words
                // appear whole. If there is no later space, or it sits at index 0, the plain cut
                // is used.
                int blankSpace = fullText.IndexOf(' ', letters);
                if (blankSpace > 0)
                {
                    displayText = fullText.Substring(0, blankSpace);
                }
                else
                {
                    displayText = fullText.Substring(0, letters);
                }
            }
            else
            {
                displayText = fullText.Substring(0, letters);
            }

            // Show in display
            current_txt_dialogue.text = displayText;
            // Only an exact match sets fullyDisplayed. That stops further reveal work and makes
            // the next UISubmit end the line.
            if (displayText == fullText)
            {
                fullyDisplayed = true;
            }
        }
    }

    /// <summary>
    /// Skips the reveal by writing the whole looked-up text at once. The timeout still follows the
    /// line's own duration.
    /// </summary>
    public void DisplayAllDialogue()
    {
        if (currentDialogue.dialogueText != null)
        {
            current_txt_dialogue.text = TextDatabase.GetText(currentDialogue.dialogueText);
            fullyDisplayed = true;
        }
    }

    /// <summary>
    /// Stages one line and shows it immediately. While a line is running, the new line replaces it
    /// only if its priority is strictly higher; a line with equal or lower priority is dropped, not
    /// queued. During the cancel cooldown nothing happens.
    /// </summary>
    public void SetDialogue(DialogueStructure dialogue)
    {
        //Check if there is already a dialogue on run
        if (justCanceled)
        {
            // Do nothing
            return;
        }
        else if (currentDialogue != null)
        {
            if (dialogue.priority > currentDialogue.priority)
            {
                nextDialogue = dialogue;
            }
        }
        else
        {
            nextDialogue = dialogue;
        }

        if (nextDialogue != null)
        {
            ShowDialogue();
        }
    }


    /// <summary>
    /// Replaces the queue and restarts its index. If the running line is itself the first entry,
    /// the index skips past it. If the first entry outranks the running line, it is shown now.
    /// Otherwise the running line stays, and the queue is consumed when it ends. With no running
    /// line, the first entry is shown at once. An empty list throws on the index access.
    /// </summary>
    public void SetDialogueQueue(List<DialogueStructure> queue )
    {
        //Check if there is already a dialogue on run
        if (currentDialogue != null)
        {
            dialogueQueue = queue;
            queueIndex = 0;

            // This is a reference comparison, so only the same DialogueStructure object counts as
            // already showing.
            if (currentDialogue == dialogueQueue[queueIndex])
            {
                queueIndex++;
            }
            else if (dialogueQueue[queueIndex].priority > currentDialogue.priority)
            {
                nextDialogue = dialogueQueue[queueIndex];
                queueIndex++;
            }

            if (queueIndex < dialogueQueue.Count)
            {
                // Set here because ShowDialogue, which normally sets it, is not called when the
                // running line is kept.
                if (currentDialogue.characterName == dialogueQueue[queueIndex].characterName)
                {
                    nextCharacterSame = true;
                }
                else
                {
                    nextCharacterSame = false;
                }
            }
        }
        else
        {
            dialogueQueue = queue;
            queueIndex = 0;
            nextDialogue = dialogueQueue[queueIndex];
            queueIndex++;
        }

        if (nextDialogue != null)
        {
            ShowDialogue();
        }
    }

    /// <summary>
    /// Takes the entry at queueIndex and advances the index. A side switch hides the old panel and
    /// shows the new line immediately. A new speaker on the same side waits timeToShowChange (0.3
    /// s) before ShowDialogue, and the same speaker waits timeToShowNext (0.2 s). With an animator,
    /// these cases go through its "show" bool and its "change" and "next" triggers.
    /// </summary>
    public void SetNextInQueue()
    {
        if (queueIndex < dialogueQueue.Count)
        {
            nextDialogue = dialogueQueue[queueIndex];
            queueIndex++;
        }
        else
        {
            HideDialogue();
            return;
        }

        // A null entry in the queue ends the dialogue.
        if (nextDialogue != null)
        {
            inQueue = true;
            if (current_dialogueAnimator != null)
            {
                if (nextDialogue.side != currentDialogue.side)
                {
                    current_dialogueAnimator.SetBool("show", false);
                    ShowDialogue();
                }
                else if (nextDialogue.characterName != currentDialogue.characterName)
                {
                    current_dialogueAnimator.SetTrigger("change");
                    showCoroutine = GiveTimeToShow(timeToShowChange);
                    StartCoroutine(showCoroutine);
                }
                else
                {
                    current_dialogueAnimator.SetTrigger("next");
                    showCoroutine = GiveTimeToShow(timeToShowNext);
                    StartCoroutine(showCoroutine);
                }
            }
            else
            {
                if (nextDialogue.side != currentDialogue.side)
                {
                    current_dialogueObject.SetActive(false);
                    ShowDialogue();
                }
                else if (nextDialogue.characterName != currentDialogue.characterName)
                {
                    showCoroutine = GiveTimeToShow(timeToShowChange);
                    StartCoroutine(showCoroutine);
                }
                else
                {
                    showCoroutine = GiveTimeToShow(timeToShowNext);
                    StartCoroutine(showCoroutine);
                }
            }

            
        }
        else
        {
            // End dialogue
            HideDialogue();
        }
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so this pause stretches or stops with Time.timeScale.
    /// </summary>
    IEnumerator GiveTimeToShow( float timeToShow)
    {
        yield return new WaitForSeconds(timeToShow);
        ShowDialogue();
    }

    /// <summary>
    /// Restores both text boxes to the style and position captured in Start and clears their text.
    /// This way a previous line's font, size or shake offset never carries over. It also resets the
    /// reveal state, and it must run after SetSide because it clears current_txt_dialogue.
    /// </summary>
    void ResetDialogue()
    {
        // You reset default values here
        txt_dialogue_left.font = dialogue_originalFont;
        txt_dialogue_left.fontStyle = dialogue_originalFontStyle;
        txt_dialogue_left.fontSize = dialogue_originalFontSize;
        txt_dialogue_left.lineSpacing = dialogue_originalLineSpacing;
        txt_dialogue_left.color = dialogue_originalColor;
        txt_dialogue_left.transform.localPosition = txt_dialogueOriginalPos_left;
        txt_dialogue_left.text = "";

        // You reset default values here
        txt_dialogue_right.font = dialogue_originalFont;
        txt_dialogue_right.fontStyle = dialogue_originalFontStyle;
        txt_dialogue_right.fontSize = dialogue_originalFontSize;
        txt_dialogue_right.lineSpacing = dialogue_originalLineSpacing;
        txt_dialogue_right.color = dialogue_originalColor;
        txt_dialogue_right.transform.localPosition = txt_dialogueOriginalPos_right;
        txt_dialogue_right.text = "";

        dialogue_showSpeed = defaultDialogueShowSpeed;
        dialogueTimeCounter = 0.0f;
        current_txt_dialogue.text = "";
        fullyDisplayed = false;
    }

    /// <summary>
    /// Fills in the name, portrait, voice and extra sound for currentDialogue and sets inDialogue,
    /// which stays true until DisableDialogue clears it. effectDuration is set to 80% of the line's
    /// duration; for example, a 5 s line gets 4 s, so the reveal and shake curves run against 4 s.
    /// Effects are applied before the first font modifier, so the modifier's size wins: bigText
    /// sets 80, but a modifier with fontSize 40 leaves 40.
    /// </summary>
    void SetupDialogue()
    {
        // Fill in some details
        string characterText = TextDatabase.GetText(currentDialogue.characterName);
        current_txt_name.text = characterText;
        current_img_dialogue.sprite = currentDialogue.characterShot;

        //Fill in some details for checks
        inDialogue = true;

        //Play audio
        if (audioSource != null && currentDialogue.voiceOver != null)
        {
            audioSource.clip = currentDialogue.voiceOver;
            audioSource.Play();
        }

        //Play Sfx(Bark)
        if (currentDialogue.extraSoundEffect != null)
        {
            SoundEffectsHandler.instance.PlaySfx(currentDialogue.extraSoundEffect, false);
        }

        // Setup effects duration
        effectDuration = currentDialogue.duration * 0.8f;

        // Setup initial effects
        SetupInitialEffects();

        // Setup fonts
        if (currentDialogue.fontModifier.Length > 0)
        {
            // Only the first modifier is used. Its font is applied only when one is set, but its
            // other properties are always applied.
            if (currentDialogue.fontModifier[0].font != null)
            {
                current_txt_dialogue.font = currentDialogue.fontModifier[0].font;
            }
            current_txt_dialogue.fontStyle = currentDialogue.fontModifier[0].fontStyle;
            current_txt_dialogue.fontSize = currentDialogue.fontModifier[0].fontSize;
            current_txt_dialogue.lineSpacing = currentDialogue.fontModifier[0].LineSpacing;
            current_txt_dialogue.color = currentDialogue.fontModifier[0].color;
        }
    }

    /// <summary>
    /// Runs once per line. When several effects set the same property, the last one in the array
    /// wins. slowText (1) spreads the reveal over all of effectDuration, and instantText (10) over
    /// a tenth of it.
    /// </summary>
    void SetupInitialEffects()
    {
        for (int i = 0; i < currentDialogue.effects.Length; i++)
        {
            switch (currentDialogue.effects[i])
            {
                case DialogueEffect.smallText:
                    {
                        current_txt_dialogue.fontSize = smallSizeText;
                        break;
                    }
                case DialogueEffect.bigText:
                    {
                        current_txt_dialogue.fontSize = bigSizeText;
                        break;
                    }
                case DialogueEffect.slowText:
                    {
                        dialogue_showSpeed = 1.0f;
                        break;
                    }
                case DialogueEffect.instantText:
                    {
                        dialogue_showSpeed = 10.0f;
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Runs every frame while the line shows. inShake and outShake follow cos(pi * t /
    /// effectDuration). inShake keeps the positive half, fading from 1 at t = 0 to 0 at half of
    /// effectDuration; at a quarter it is about 0.71, or up to roughly 10.6 units. outShake keeps
    /// the negative half, which reaches -1 at effectDuration and only mirrors the random offset.
    /// permaShake stays at 1.
    /// </summary>
    void SetupRealtimeEffects()
    {
        for (int i = 0; i < currentDialogue.effects.Length; i++)
        {
            switch (currentDialogue.effects[i])
            {
                case DialogueEffect.inShake:
                    {
                        shakeMultiplier = Mathf.Cos(dialogueTimeCounter / (effectDuration) * Mathf.PI) * shakeMultiplierPlus;
                        if (shakeMultiplier < 0)
                        {
                            shakeMultiplier = 0;
                        }
                        ShakeText();
                        break;
                    }
                case DialogueEffect.permaShake:
                    {
                        shakeMultiplier = 1.0f;
                        ShakeText();
                        break;
                    }
                case DialogueEffect.outShake:
                    {
                        shakeMultiplier = Mathf.Cos(dialogueTimeCounter / (effectDuration) * Mathf.PI) * shakeMultiplierPlus;
                        if (shakeMultiplier > 0)
                        {
                            shakeMultiplier = 0;
                        }
                        ShakeText();
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Each jump is measured from the saved original position, not the current one, so offsets
    /// never accumulate.
    /// </summary>
    void ShakeText()
    {
        perShakeTimeCounter += Time.deltaTime;

        if (perShakeTimeCounter >= perShakeTime)
        {
            perShakeTimeCounter = 0;

            Vector2 originalPos = current_txt_dialogueOriginalPos;
            current_txt_dialogue.transform.localPosition = originalPos + ( new Vector2(Random.Range(-shakeMagnitude.x, shakeMagnitude.x), Random.Range(-shakeMagnitude.y, shakeMagnitude.y)) * shakeMultiplier);
        }
    }

    /// <summary>
    /// Makes the staged line current and rebuilds the panel for it. It does nothing after game over
    /// or victory. The call order matters: SetSide picks the panel that FailSafeHide,
    /// ResetDialogue, SetupDialogue and the activation below then write to.
    /// </summary>
    public void ShowDialogue()
    {
        if (GeneralGameController.instance != null)
        {
            if (GeneralGameController.instance.gameOver || GeneralGameController.instance.victory)
            {
                return;
            }
        }

        // With nothing staged, this reads the entry at queueIndex without advancing the index,
        // which requires queueIndex to be inside the list.
        if (nextDialogue == null && dialogueQueue.Count > 0)
        {
            nextDialogue = dialogueQueue[queueIndex];
        }

        currentDialogue = nextDialogue;
        nextDialogue = null;

        if (currentDialogue == null)
        {
            Debug.Log("Error: Dialogue broken");
            return;
        }

        // Stops a pending end-of-frame clear from HideDialogue, so it cannot null the line being
        // shown now.
        if (disableCoroutine != null)
        {
            StopCoroutine(disableCoroutine);
            disableCoroutine = null;
        }

        // queueIndex already points past this line, so this compares the current speaker with the
        // next one.
        if (queueIndex < dialogueQueue.Count)
        {
            if (currentDialogue.characterName == dialogueQueue[queueIndex].characterName)
            {
                nextCharacterSame = true;
            }
            else
            {
                nextCharacterSame = false;
            }
        }
        else
        {
            nextCharacterSame = false;
        }

        SetSide();
        FailSafeHide();
        ResetDialogue();
        SetupDialogue();
        EnableStuff();

        // Without an animator, nothing else scales the parts back up after a hide shrank them to
        // zero.
        if (current_dialogueAnimator == null)
        {
            current_dialogueContainer.transform.localScale = Vector3.one;
            current_dialogueMugshot.transform.localScale = Vector3.one;
        }

        // With a delay the parts stay inactive, and Update activates them when the delay runs out.
        if (currentDialogue.delay <= 0)
        {
            current_dialogueObject.SetActive(true);
            current_dialogueMugshot.SetActive(true);
            current_dialogueContainer.SetActive(true);

            if (OnTextSoundEffect != null)
            {
                if (SoundEffectsHandler.instance != null)
                {
                    SoundEffectsHandler.instance.PlaySfx(OnTextSoundEffect);
                }
            }
        }

        if (current_dialogueAnimator != null)
        {
            current_dialogueAnimator.SetBool("show", true);
        }
        // Ends the wait set by SetNextInQueue, so Update resumes timing and input.
        inQueue = false;
    }

    void SetSide()
    {
        if (currentDialogue.side == DialogueSide.left)
        {
            current_dialogueObject = dialogueObject_left;
            current_dialogueAnimator = dialogueAnimator_left;
            current_dialogueMugshot = dialogueMugshot_left;
            current_dialogueContainer = dialogueContainer_left;
            current_txt_dialogue = txt_dialogue_left;
            current_txt_name = txt_name_left;
            current_img_dialogue = img_dialogue_left;
            current_txt_dialogueOriginalPos = txt_dialogueOriginalPos_left;
        }
        else
        {
            current_dialogueObject = dialogueObject_right;
            current_dialogueAnimator = dialogueAnimator_right;
            current_dialogueMugshot = dialogueMugshot_right;
            current_dialogueContainer = dialogueContainer_right;
            current_txt_dialogue = txt_dialogue_right;
            current_txt_name = txt_name_right;
            current_img_dialogue = img_dialogue_right;
            current_txt_dialogueOriginalPos = txt_dialogueOriginalPos_right;
        }
    }

    /// <summary>
    /// Shrinks and deactivates the container and mugshot of the side not in use, so only one panel
    /// shows even if an earlier switch left the other one open.
    /// </summary>
    void FailSafeHide()
    {
        if (currentDialogue.side == DialogueSide.left)
        {
            dialogueContainer_right.transform.localScale = Vector3.zero;
            dialogueContainer_right.SetActive(false);

            dialogueMugshot_right.transform.localScale = Vector3.zero;
            dialogueMugshot_right.SetActive(false);
        }
        else
        {
            dialogueContainer_left.transform.localScale = Vector3.zero;
            dialogueContainer_left.SetActive(false);

            dialogueMugshot_left.transform.localScale = Vector3.zero;
            dialogueMugshot_left.SetActive(false);
        }
    }

    /// <summary>
    /// Reached on timeout, on UISubmit after full display, or from SetNextInQueue when the queue is
    /// exhausted. It first activates the line's after-dialogue objects. While queue entries remain,
    /// it hides the container, and the mugshot unless the same speaker follows, then moves to
    /// SetNextInQueue. After the last entry it starts DisableDialogue, so Update keeps seeing the
    /// line until the end of the frame.
    /// </summary>
    public void HideDialogue()
    {
        EnableAfterStuff();

        if (queueIndex < dialogueQueue.Count)
        {
            // Resets the shrink timer so the next line's shrink starts from full size.
            timeToHideTextCounter = 0.0f;

            current_dialogueContainer.transform.localScale = Vector3.zero;
            current_dialogueContainer.SetActive(false);

            
            if (!nextCharacterSame)
            {
                current_dialogueMugshot.transform.localScale = Vector3.zero;
                current_dialogueMugshot.SetActive(false);
            }

            
            SetNextInQueue();
        }
        else
        {
            current_dialogueContainer.transform.localScale = Vector3.zero;
            current_dialogueContainer.SetActive(false);

            if (!nextCharacterSame)
            {
                current_dialogueMugshot.transform.localScale = Vector3.zero;
                current_dialogueMugshot.SetActive(false);
            }

            disableCoroutine = DisableDialogue();
            StartCoroutine(disableCoroutine);

            // At this point the parts are already zero and inactive, so this call only advances
            // the shrink timer.
            HideDialogueAnim();
        }
    }

    /// <summary>
    /// Shrinks the container, and the mugshot unless the same speaker follows, over timeToHideText,
    /// one step per call. Example: at 60 fps with 0.1 s, after 3 frames normalizedTime is about
    /// 0.5, so the scale is about 0.5. Once the counter passes 0.1 s, the parts are zeroed and
    /// deactivated, and the counter is reset.
    /// </summary>
    public void HideDialogueAnim()
    {
        timeToHideTextCounter += Time.deltaTime;
        float normalizedTime = timeToHideTextCounter / timeToHideText;

        current_dialogueContainer.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, normalizedTime);

        if (!nextCharacterSame)
        {
            current_dialogueMugshot.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, normalizedTime);
        }

        if (timeToHideTextCounter > timeToHideText)
        {
            timeToHideTextCounter = 0.0f;

            current_dialogueContainer.transform.localScale = Vector3.zero;
            current_dialogueContainer.SetActive(false);


            if (!nextCharacterSame)
            {
                current_dialogueMugshot.transform.localScale = Vector3.zero;
                current_dialogueMugshot.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Waits until the end of the frame before clearing the line. ShowDialogue stops this coroutine
    /// if a new line starts in between.
    /// </summary>
    IEnumerator DisableDialogue()
    {
        yield return new WaitForEndOfFrame();

        currentDialogue = null;
        inDialogue = false;
    }

    /// <summary>
    /// Drops the queue, the current line and the staged line, and hides the panel at once. The
    /// dropped line's after-dialogue objects are not activated. It then starts the cooldown during
    /// which SetDialogue refuses lines.
    /// </summary>
    public void CancelAllDialogue()
    {
        dialogueQueue.Clear();
        currentDialogue = null;
        nextDialogue = null;

        if (current_dialogueContainer != null)
        {
            current_dialogueContainer.transform.localScale = Vector3.zero;
            current_dialogueContainer.SetActive(false);
        }

        if (current_dialogueMugshot != null)
        {
            current_dialogueMugshot.transform.localScale = Vector3.zero;
            current_dialogueMugshot.SetActive(false);
        }

        disableCoroutine = DisableDialogue();
        StartCoroutine(disableCoroutine);

        justCanceled = true;
        cancelCooldownCounter = cancelCooldown;
    }

    public bool CheckFullyDisplayed()
    {
        return fullyDisplayed;
    }

    /// <summary>
    /// Activates the line's listed objects when the line starts, skipping null entries. This class
    /// never deactivates them.
    /// </summary>
    private void EnableStuff()
    {
        if (currentDialogue != null)
        {
            for (int i = 0; i < currentDialogue.objectsToEnableOnDialogue.Count; i++)
            {
                if (currentDialogue.objectsToEnableOnDialogue[i] != null)
                {
                    currentDialogue.objectsToEnableOnDialogue[i].SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Runs at the start of HideDialogue, so these objects appear as each line ends, including
    /// lines skipped early with UISubmit.
    /// </summary>
    private void EnableAfterStuff()
    {
        if (currentDialogue != null)
        {
            for (int i = 0; i < currentDialogue.objectsToEnableAfterDialogue.Count; i++)
            {
                if (currentDialogue.objectsToEnableAfterDialogue[i] != null)
                {
                    currentDialogue.objectsToEnableAfterDialogue[i].SetActive(true);
                }
            }
        }
    }
}
