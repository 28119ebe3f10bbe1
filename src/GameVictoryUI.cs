/*
 * Drives the victory screen. On enable it slides the character animation from the player's
 * on-screen position to finalPos with an eased curve. It also shows the icon of an equipped
 * passive dog. Retry restarts the level and Continue moves to the next one through
 * GeneralGameController.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameVictoryUI : MonoBehaviour
{
    [Header("Results")]
    public Image[] stars;
    public Text txt_message;
    public Image character_image;
    public Sprite winStar;
    public Sprite loseStar;

    [Header("Animation")]
    public GameObject characterAnim;
    public float positioningTime;
    public EaseTransition positioningCurve;
    public Transform finalPos;

    private Vector3 startPos;
    private float positioningTimeCounter;
    private float positioningPerc;
    private bool positioningCharacter;

    [Header("Dogs")]
    public Image[] DogPos;
    public GameObject leftDust;
    public GameObject rightDust;

    [Header("PossibleMessages")]
    public string[] stars_1_messages;
    public string[] stars_2_messages;
    public string[] stars_3_messages;
    public string[] stars_4_messages;
    public string[] stars_5_messages;
    public string[] random_messages;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Progress is elapsed time over positioningTime, reshaped by Ease. The slide stops on the
        // first frame after the counter passes positioningTime.
        if (positioningCharacter)
        {
            positioningTimeCounter += Time.deltaTime;
            positioningPerc = Easing.Ease(positioningTimeCounter / positioningTime, positioningCurve);
            characterAnim.transform.position = Vector3.Lerp(startPos, finalPos.position, positioningPerc);
            if (positioningTimeCounter > positioningTime)
            {
                positioningCharacter = false;
            }
        }
    }

    /// <summary>
    /// Each enable restarts the slide and refreshes the dog icons.
    /// </summary>
    private void OnEnable()
    {
        
        SetCharacter(Player.instance.transform.position);
        
        SetDogs();
    }

    public void SetCharacter(Vector3 pos)
    {
        // Converts the world position to screen coordinates for the slide's start point and resets
        // the timer.
        startPos = Camera.main.WorldToScreenPoint(pos);
        characterAnim.transform.position = startPos;
        positioningTimeCounter = 0;
        positioningCharacter = true;
    }

    /// <summary>
    /// Hides every DogPos slot first. Then, for each equipped passive other than None, it shows
    /// slot 0 with that dog's icon and turns on the left dust. With several passives, the last
    /// one's icon remains. Without a DogEquipHandler, all slots stay hidden.
    /// </summary>
    public void SetDogs()
    {
        for(int i = 0; i < DogPos.Length; i++)
        {
            DogPos[i].gameObject.SetActive(false);
        }

        if (DogEquipHandler.instance != null)
        {
            for (int i = 0; i < DogEquipHandler.instance.passives.Count; i++)
            {
                if (DogEquipHandler.instance.passives[i] != DogRace.None)
                {
                    DogPos[0].gameObject.SetActive(true);
                    DogRecord d = DogListPassive.instance.GetDog(DogEquipHandler.instance.passives[i]);
                    DogPos[0].sprite = d.img_dogIcon;
                    leftDust.SetActive(true);
                }
            }
        }
        
    }
    
    public void CalculateResults()
    {
    }

    public void SetMessage()
    {
    }

    public void Retry()
    {
        GeneralGameController.instance.RestartLevel();
    }

    public void Continue()
    {
        GeneralGameController.instance.NextLevel();
    }
}
