/*
 * Keeps a shield's health and drives its visual states. Initiate stores the health and shows the
 * deploy object after 3 s. Each hit lowers the health: while it stays positive, the damage visual
 * replaces the active one at the end of the frame; otherwise the destroyed visual shows and the
 * object deactivates after destroyTimer seconds.
 */
using UnityEngine;
using System.Collections;

public class VanShieldEffect : MonoBehaviour
{
    public static VanShieldEffect instance;

    public GameObject deploy;
    public GameObject active;
    public GameObject damage;
    public GameObject destroyed;

    float shieldHealth;
    float destroyTimer;

    void Awake()
    {
        instance = this;
    }

    public void Initiate(float shieldHealth)
    {
        this.shieldHealth = shieldHealth;
        StartCoroutine(DeployShield());
    }

    public IEnumerator DeployShield()
    {
        yield return new WaitForSeconds(3);
        deploy.SetActive(true);
    }

    public void Normal()
    {
        active.SetActive(true);
        damage.SetActive(false);
    }

    public void TakeDamage(float damage)
    {
        shieldHealth -= damage;

        // Zero counts as destroyed. For example, 10 health hit for 4 three times goes 6, 2, then
        // -2, and the third hit destroys it.
        if (shieldHealth>0)
        { 
            // Resetting to the active visual first lets the damage object re-enable on every hit.
            Normal();
            StartCoroutine(ContDamage());
        }
        else
        {
            Destroyed();
        }
    }

    IEnumerator ContDamage()
    {
        yield return new WaitForEndOfFrame();
        active.SetActive(false);
        damage.SetActive(true);
    }

    void Destroyed()
    {
        active.SetActive(false);
        damage.SetActive(false);
        destroyed.SetActive(true);
        StartCoroutine(ContDestroyed());
    }

    IEnumerator ContDestroyed()
    {
        yield return new WaitForSeconds(destroyTimer);
        gameObject.SetActive(false);
    }
}
