/*
 * Plays a timed exit for the scene's dog. Start puts the dog in its grabbed animation, makes every
 * player taunt and settles which race to report. Update then steps through a state machine keyed
 * by index: spawn a teleport effect, tint the dog's sprite from white to fade1Color and then to
 * fade2Color, show the rescue UI, and finally deactivate the dog and disable this component.
 */
using UnityEngine;

public class TeleportOutSequence : MonoBehaviour
{
    public float timeToFade1 = 0.5f;
    public Color fade1Color = Color.white;
    public float timeToFade2 = 0.5f;
    public Color fade2Color = Color.clear;
    public GameObject teleportEffect;

    private DogInScene dis;
    private SpriteRenderer spriteRenderer;
    private float timeCounter;
    private float perc;
    private int index = 0;

    [Space(10)]
    public DogRace race = DogRace.None;

    // Start is called before the first frame update
    void Start()
    {
        dis = DogInScene.instance;
        // With no DogInScene there is nothing to fade, so the component disables itself and Update
        // never runs.
        if(dis==null)
        {
            enabled = false;
            return;
        }

        spriteRenderer = dis.GetComponentInChildren<SpriteRenderer>();
        dis.GetComponent<AnimationHandler>().PlayBeGrabbed();

        // In single player the Player singleton taunts. Otherwise every player listed by
        // MultiplayerController taunts.
        if (MultiplayerController.instance == null)
        {
            Player.instance.characterBehaviour.ExecuteTaunt();
        }
        else
        {
            for (int i = 0; i < MultiplayerController.instance.players.Count; i++)
            {
                MultiplayerController.instance.players[i].characterBehaviour.ExecuteTaunt();
            }
        }

        // An inspector value other than None takes priority over the dog's own race.
        if (race == DogRace.None)
        {
            race = dis.race;
        }
    }

    // Update is called once per frame
    void Update()
    {
        timeCounter += Time.deltaTime;
        // With the default 0.5 timings: the effect appears at 0.5 s, the tint reaches fade1Color
        // by about 1.0 s and fade2Color by 1.5 s, the UI shows at 2.0 s, and the dog is hidden on
        // the following frame.
        switch(index)
        {
            default:
                break;
            case 0:
                if(timeCounter > timeToFade1)
                {
                    timeCounter = 0;
                    GameObject go = Instantiate(teleportEffect);
                    go.transform.position = dis.transform.position;
                    go.SetActive(true);
                    index++;
                }
                break;
            case 1:
                // The fade starts from plain white and is timed by timeToFade1 again. perc can
                // pass 1 on the last frame, which Color.Lerp clamps.
                perc = timeCounter / timeToFade1;
                spriteRenderer.color = Color.Lerp(Color.white, fade1Color, perc);
                if(timeCounter > timeToFade1)
                {
                    timeCounter = 0;
                    index++;
                }
                break;
            case 2:
                perc = timeCounter / timeToFade2;
                spriteRenderer.color = Color.Lerp(fade1Color, fade2Color, perc);
                if(timeCounter > timeToFade2)
                {
                    timeCounter = 0;
                    index++;
                }
                break;
            case 3:
                if(timeCounter > timeToFade2)
                {
                    // The UI step is skipped if no rescue UI exists or the race is still None, but
                    // the sequence still advances to the end.
                    if(UI_RescueDog.instance != null && race != DogRace.None)
                    {
                        UI_RescueDog.instance.SetDogRace(race);
                        UI_RescueDog.instance.Show();
                    }
                    index++;
                }
                break;
            case 4:
                dis.gameObject.SetActive(false);
                enabled = false;
                break;
        }

        
        
    }
}
