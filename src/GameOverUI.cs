/*
 * Drives the game-over screen. On enable it writes the wave reached, when a HordeSpawner exists.
 * It also starts sliding the character animation from the player's on-screen position to finalPos
 * over positioningTime seconds, using the chosen easing curve. Retry and Exit pass on to
 * GeneralGameController.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverUI : MonoBehaviour
{
    [Header("Results")]
    public Text txt_wave;
    public Text txt_message;
    public Image character_image;

    [Header("Animation")]
    public GameObject characterAnim;
    public float positioningTime;
    public EaseTransition positioningCurve;
    public Transform finalPos;

    private Vector3 startPos;
    private float positioningTimeCounter;
    private float positioningPerc;
    private bool positioningCharacter;
    
    [Header("PossibleMessages")]
    public string[] random_messages;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Elapsed time over positioningTime gives the raw progress; for example, 0.25 s of a 0.5 s
        // slide is 0.5. Ease reshapes that value before the lerp, and the slide stops once the
        // counter passes positioningTime.
        if (positioningCharacter)
        {
            positioningTimeCounter += Time.deltaTime;
            positioningPerc = Easing.Ease(positioningTimeCounter/positioningTime, positioningCurve);
            characterAnim.transform.position = Vector3.Lerp(startPos, finalPos.position, positioningPerc);
            if (positioningTimeCounter > positioningTime)
            {
                positioningCharacter = false;
            }
        }
    }

    private void OnEnable()
    {
        if(HordeSpawner.instance != null)
        {
            SetWaveText(HordeSpawner.instance.currentWave, HordeSpawner.instance.waves.Length);
        }
        
        SetCharacter(Player.instance.transform.position);
    }

    /// <summary>
    /// Each number below 10 gets a leading zero: currentWave 3 and maxWave 12 give "WAVE: 03/12".
    /// </summary>
    public void SetWaveText(int currentWave, int maxWave)
    {
        string currentW = currentWave.ToString();
        string maxW = maxWave.ToString();
        if (currentWave < 10)
        {
            currentW = "0" + currentWave.ToString();
        }
        if (maxWave < 10)
        {
            maxW = "0" + maxWave.ToString();
        }

        txt_wave.text = "WAVE: " + currentW + "/" + maxW;
    }

    /// <summary>
    /// WorldToScreenPoint turns the player's world position into screen coordinates, so the slide
    /// starts where the player appears. Resetting the counter restarts the slide.
    /// </summary>
    public void SetCharacter(Vector3 pos)
    {
        startPos = Camera.main.WorldToScreenPoint(pos);
        characterAnim.transform.position = startPos;
        positioningTimeCounter = 0;
        positioningCharacter = true;
    }

    public void Retry()
    {
        GeneralGameController.instance.RestartLevel();
    }

    public void Exit()
    {
        GeneralGameController.instance.ExitGame();
    }
}
