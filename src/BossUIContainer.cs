/*
 * Shows one boss health bar that trails damage and removes itself after the boss dies. SetHP
 * records the true HP. Each Update fills the main bar to that share of maxHP while a second bar
 * eases behind it. Once HP reaches zero, the bar waits delayToExit seconds, shrinks to nothing
 * over exitTime and deactivates its object.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossUIContainer : MonoBehaviour
{
    public float timeToTransition = 0.2f;

    public Text txt_bossName;
    public Image img_lifebar;
    public Image img_prevLifeBar;
    public UIImageColorFlash colorFlash;

    public float delayToExit = 3f;
    public float exitTime = 0.2f;

    private EaseTransition ease = EaseTransition.SineEaseIn;

    private float maxHP;
    private float currentShownHP;
    private float onBarHp;
    private float currentTrueHP;
    private float delayTimeCounter;
    private float exitTimeCounter;
    private bool exitBar;
    // Update is called once per frame
    void Update()
    {
        ShiftHP();
        if (exitBar)
        {
            if(delayTimeCounter < delayToExit)
            {
                delayTimeCounter += Time.deltaTime;
                return;
            }

            ExitEffect();
            if(exitTimeCounter >= exitTime)
            {
                gameObject.SetActive(false);
            }
           
        }
    }
    public void SetName(string name)
    {
        txt_bossName.text = name;
    }
    public void SetMaxHP(float maxHP)
    {
        this.maxHP = maxHP;
        onBarHp = maxHP;
    }
    public void SetHP(float hp)
    {
        // A drop below the last value flashes the bar. The true HP starts at zero, so the first
        // call that sets full HP does not flash.
        if(currentTrueHP > hp)
        {
            colorFlash.Flash();
        }
        currentTrueHP = hp;
        if(hp <= 0f)
        {
            exitBar = true;
        }
    }
    private void ShiftHP()
    {        
        img_lifebar.fillAmount = currentTrueHP / maxHP;


        if (Mathf.Abs( img_prevLifeBar.fillAmount - img_lifebar.fillAmount) > Mathf.Epsilon)
        {
            // Moves a deltaTime share of the gap each frame, so the trailing bar slows as it
            // closes in. For example, going from 1.0 toward 0.5 with a deltaTime of 0.02 gives
            // 0.99.
            img_prevLifeBar.fillAmount = Mathf.Lerp(img_prevLifeBar.fillAmount, img_lifebar.fillAmount, Time.deltaTime);
        }
    }

    public void ExitEffect()
    {
        exitTimeCounter += Time.deltaTime;
        float percentage = exitTimeCounter / exitTime;
        percentage = Easing.Ease(percentage, ease);

        transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, percentage);
    }


}
