using UnityEngine;
using UnityEngine.UI;
// Text appears while displaying letters randomly 
public class UITextRandomizer : MonoBehaviour
{
    public string randomAllowed = "ABCDEFGHIJKLMNOPQRSTUVWXYZ1234567890+-!.,";
    public float startDelay;
    public float timeTaken = 1;
    private string finalText = "";
    public bool typeInEffect;
    Text textArea;

    float timeCounter = 0;

    int letterCounter = 0;
    void Awake()
    {
        textArea = GetComponent<Text>();
    }
    private void OnEnable()
    {
        timeCounter = 0;
    }
    // Update is called once per frame
    void Update()
    {
        if (timeCounter <= (timeTaken + startDelay))
        {
            // Unscaled time keeps the reveal running while the game is paused through timeScale.
            timeCounter += Time.unscaledDeltaTime;
            if (timeCounter >= startDelay)
            {
                // Example: finalText of 10 letters, timeTaken 1 and startDelay 0.5; at 1.0 s,
                // floor(0.5 / 1 * 10) gives 5 letters fixed.
                letterCounter = (int)Mathf.Floor(((timeCounter - startDelay) / (timeTaken) * finalText.Length));
            }
            string extra = "";
            if (!typeInEffect)
            {
                //show random letters until finalText is reached
                for (int i = letterCounter; i < finalText.Length; i++)
                {
                    extra += randomAllowed[Random.Range(0, randomAllowed.Length)];
                }
            }
            string word = "";
            if (letterCounter > 0)
            {
                // The last frame can overshoot timeTaken, so the count is clamped to avoid
                // Substring going out of range.
                if (letterCounter > finalText.Length)
                {
                    letterCounter = finalText.Length;
                }
                //add to word the letters that are already in their final position
                word = finalText.Substring(0, letterCounter);
            }
            string newFinalText = word + extra;
            textArea.text = newFinalText;
        }
    }

    // set the text this component will display
    public void setText(string finText)
    {
        // Resetting time restarts the reveal even if the previous one had finished and Update had
        // stopped updating the text.
        timeCounter = 0;
        letterCounter = 0;
        finalText = finText;
    }
}
