/*
 * Presents a newly met enemy for a fixed time. SetEnemy fills its image, name, title and per-world
 * particles from EnemiesDatabase and schedules its description lines. Show resets the visuals and
 * starts the timer, and Update fades everything out over the last exitTime seconds before clearing
 * the description and hiding. The description lines come from one localized text split on
 * newlines, and each is inserted by its own delayed coroutine so the lines appear one after
 * another; these coroutines are stopped when the screen times out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class UINewEnemy : MonoBehaviour
{
    public static UINewEnemy instance;

    public GameWorlds world;
    public EnemyType enemy;

    public GameObject container;

    public Image img_bg;
    public Color img_bg_color;

    public GameObject container_info;
    public GameObject container_mainDesc;

    public GameObject container_description;

    public Image img_enemyImage;

    public Text txt_enemyTitle;
    public Text txt_enemyName;

    [Space(10)]
    public GameObject[] particlesPerWorld;

    [Space(10)]
    public float screenDuration = 3;

    public bool active = false;

    public float timeCounter = 0;
    float screenDurationCounter = 0;

    public float exitTime = .2f;
    float exitTImeCounter = 0;

    EaseTransition ease = EaseTransition.SineEaseIn;

    [Header("prefabs")]
    public Text txt_descPrefab;

    List<Coroutine> routines;

    private void Awake()
    {
        instance = this;
    }

    public void SetEnemy(GameWorlds world, EnemyType enemy)
    {
        if (enemy == EnemyType.none)
        {
            Debug.LogError("No enemy assigned in enemy presentation");
            return;
        }

        this.world = world;
        this.enemy = enemy;
        EnemyRecord eRec = EnemiesDatabase.instance.GetEnemyRecord(world, enemy);

        if (eRec == null)
        {
            return;
        }

        img_enemyImage.sprite = eRec.presentationImage;

        txt_enemyName.text = TextDatabase.GetText(eRec.enemyName);
        txt_enemyName.color = eRec.enemyColor;
        txt_enemyTitle.text = TextDatabase.GetText(eRec.enemyTitle);

        // All particle objects are turned off first so only the one for this world stays active;
        // world5 gets none, and any other world falls back to the first.
        for (int i = 0; i < particlesPerWorld.Length; i++)
        {
            particlesPerWorld[i].gameObject.SetActive(false);
        }
        switch (world)
        {
            case GameWorlds.world1:
                particlesPerWorld[0].SetActive(true);
                break;
            case GameWorlds.world2:
                particlesPerWorld[1].SetActive(true);
                break;
            case GameWorlds.world3:
                particlesPerWorld[2].SetActive(true);
                break;
            case GameWorlds.world4:
                particlesPerWorld[3].SetActive(true);
                break;
            case GameWorlds.world5:
                break;
            default:
                particlesPerWorld[0].SetActive(true);
                break;
        }

        string triggerText = TextDatabase.GetText(eRec.titles);
        string line;

        int nextChar;
        List<string> l_titles = new List<string>();
        // Splits on '\n', so "A\nB" gives "A" and "B". A remainder that is empty or only
        // whitespace ends the loop, and a newline at index 0 is not split on, so the rest is added
        // as one line.
        while (!string.IsNullOrWhiteSpace(triggerText))
        {
            int totlen = triggerText.Length;
            nextChar = triggerText.IndexOf('\n');

            if (nextChar > 0)
            {
                line = triggerText.Substring(0, nextChar);
                triggerText = triggerText.Substring(nextChar + 1);
            }
            else
            {
                line = triggerText.Substring(0);
                triggerText = "";
            }

            l_titles.Add(line);
        }

        // Each child is detached before Destroy because Destroy is deferred to the end of the
        // frame; without SetParent(null), GetChild(0) would return the same child every time.
        for (int i = container_description.transform.childCount; i > 0; --i)
        {
            Transform child = container_description.transform.GetChild(0);
            child.SetParent(null);
            Destroy(child.gameObject);
        }

        routines = new List<Coroutine>();

        
        for (int i = 0; i < l_titles.Count; i++)
        {
            // Lines appear 0.5 s, 0.6 s, 0.7 s and so on after the call, counted in scaled time
            // through WaitForSeconds.
            routines.Add(StartCoroutine(InsertDescription(i * .1f + .5f, l_titles[i])));
        }
    }

    IEnumerator InsertDescription(float delay, string text)
    {
        yield return new WaitForSeconds(delay);
        Text textcomp = Instantiate(txt_descPrefab, container_description.transform);
        // Each line is passed through TextDatabase.GetText a second time, as a key of its own.
        textcomp.text = TextDatabase.GetText(text);
    }

    public void Show()
    {
        container.SetActive(true);
        active = true;
        screenDurationCounter = 0;
        exitTImeCounter = 0;
        img_bg.color = img_bg_color;
        img_enemyImage.color = Color.white;
        container_info.transform.localScale = Vector3.one;
        container_mainDesc.transform.localScale = Vector3.one;

    }

    public void Hide()
    {
        container.SetActive(false);
        active = false;
    }
    
    // Update is called once per frame
    void Update()
    {
        if (active)
        {
            screenDurationCounter += Time.deltaTime;

            // The fade runs during the last exitTime seconds; for example, it starts at 2.8 s with
            // screenDuration 3 and exitTime 0.2.
            if (screenDurationCounter > screenDuration - exitTime)
            {

                ExitEffect();
            }

            if (screenDurationCounter > screenDuration)
            {
                // Pending insert coroutines are stopped so no line is added after the screen
                // closes.
                for (int i = 0; i < routines.Count; i++)
                {
                    if (routines[i] != null)
                    {
                        StopCoroutine(routines[i]);
                    }
                }

                for (int i = container_description.transform.childCount; i > 0; --i)
                {
                    Transform child = container_description.transform.GetChild(0);
                    child.SetParent(null);
                    Destroy(child.gameObject);
                }

                active = false;
                container.SetActive(false);
            }
        }
    }

    public void ExitEffect()
    {
        exitTImeCounter += Time.deltaTime;
        float ratio = exitTImeCounter / exitTime;
        ratio = Easing.Ease(ratio, ease);
        img_bg.color = Color.Lerp(img_bg_color, Color.clear, ratio);
        img_enemyImage.color = Color.Lerp(Color.white, Color.clear, ratio);
        // Both panels collapse to zero height while the background and image fade to clear; Lerp
        // clamps the factor to 0..1.
        container_info.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1, 0, 1), ratio);
        container_mainDesc.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1, 0, 1), ratio);
    }
}
