/*
 * Pools floating number and text labels and launches each one with a seeded random impulse.
 * ShootNumber and ShootText take a label from GetAvailableShooting, set its text, size and
 * position, activate it and pass it to ShootOut. ShootOut reseeds Random from the shared check
 * counter and the seed, then pushes the Rigidbody mostly upward.
 */
using System.Collections.Generic;
using UnityEngine;

public class UINumbersShootingOutSystem : MonoBehaviour
{
    public static UINumbersShootingOutSystem instance;
    public UINumbersShootingOut numbersPrefab;

    public Vector2 xRange = new Vector2(70,110);
    public Vector2 yRange = new Vector2(60, 120);
    public Vector2 zRange = new Vector2(80, 100);

    List<UINumbersShootingOut> numbersList = null;
    private void Awake()
    {
        instance = this;

        numbersList = new List<UINumbersShootingOut>();
    }

    private void Update()
    {
        check--;
        if (check <= 0)
        {
            check = 30;
        }
    }

    int check = 30;
    public void ShootNumber(float num, Vector3 pos)
    {
        if(num <= 0)
        {
            return;
        }

        UINumbersShootingOut numbers = GetAvailableShooting();

        numbers.SetText(num.ToString());

        // Each 200 units add one size step: 250 gives 2 (font 32 at the default 16), and 1000
        // gives 6, which SetSize caps at 36.
        int sizeMultiplier = 1 + (int)(num * 0.005f);

        numbers.SetSize(sizeMultiplier);

        numbers.transform.position = pos;

        numbers.gameObject.SetActive(true);

        // Force grows slowly with the value: 100 gives 1 + 2 = 3, while values below 1 get 5 +
        // e^num, so 0.5 gives about 6.65.
        float force = num < 1 ? 5 + Mathf.Exp((float)num) : 1 + Mathf.Log10((float)num);

        ShootOut(numbers, (int)num, force);

    }

    public void ShootNumber(int num, Vector3 pos)
    {
        if (num <= 0)
        {
            return;
        }

        UINumbersShootingOut numbers = GetAvailableShooting();

        numbers.SetText(num.ToString());

        int sizeMultiplier = 1 + (int)(num * 0.005f);

        numbers.SetSize(sizeMultiplier);

        numbers.transform.position = pos;

        numbers.gameObject.SetActive(true);

        float force = num < 1 ? 5 + Mathf.Exp((float)num) : 1 + Mathf.Log10((float)num);

        ShootOut(numbers, num, force);

    }

    public void ShootText(string text, Vector3 pos, int fontSize, Color fontColor, float force)
    {
        UINumbersShootingOut numbers = GetAvailableShooting();

        numbers.SetText(text);

        // fontSize is used as a multiplier of originalFontSize, not as a point size.
        numbers.SetSize(fontSize);

        numbers.SetColor(fontColor);

        numbers.transform.position = pos;

        numbers.gameObject.SetActive(true);

        ShootOut(numbers, check, force);
    }

    //Get available numbers shooting object
    UINumbersShootingOut GetAvailableShooting()
    {
        UINumbersShootingOut numbers = null;
        for (int i = 0; i < numbersList.Count; i++)
        {
            // The loop does not break, so the last inactive label in the list is reused; a new
            // label is created only when all labels are active.
            if (!numbersList[i].gameObject.activeInHierarchy)
            {
                numbers = numbersList[i];
            }
        }

        if (numbers == null)
        {
            numbers = Instantiate(numbersPrefab);
            numbersList.Add(numbers);
            numbers.transform.parent = transform;
        }

        // A reused object may still hold the color of a text shot before.
        numbers.SetColor(numbersPrefab.txt_display.color);

        return numbers;
    }

    //Shoot objecto around
    void ShootOut(UINumbersShootingOut numbers, int seed = 1, float force = 1)
    {
        // Random.InitState reseeds UnityEngine.Random's shared state, and incrementing check makes
        // consecutive shots with the same seed differ.
        Random.InitState(check * seed);
        check++;

        float xRotation = Mathf.Deg2Rad * Random.Range(xRange.x, xRange.y);
        float yRotation = Mathf.Deg2Rad * Random.Range(yRange.x, yRange.y);
        float zRotation = Mathf.Deg2Rad * Random.Range(zRange.x, zRange.y);
        // The degree ranges set the spread: x in 70–110 gives a cosine within about ±0.34, y in
        // 60–120 gives a sine of at least 0.87, and z in 80–100 gives a cosine within about ±0.17,
        // so the push is mostly upward.
        Vector3 dir = new Vector3(Mathf.Cos(xRotation), Mathf.Sin(yRotation), Mathf.Cos(zRotation));

        // Velocity is cleared so a reused label does not keep the motion of its last shot.
        numbers.rigidBody.velocity = Vector3.zero;
        numbers.rigidBody.AddForce(dir.normalized * force * 3, ForceMode.Impulse);
    }
}
