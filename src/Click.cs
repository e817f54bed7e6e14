/*
 * Keeps the coin score and sells a timed boost. Each frame Update shows the score and the boost
 * price, and turns the button on only when the score covers the price and no boost is running.
 * Boost pays the price, raises scoreMulti by one and starts countDown. After timer seconds,
 * countDown resets the multiplier and clears active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class Click : MonoBehaviour
{
    public float score;
    [SerializeField]
    private float coinNeeded;

    public TMP_Text scoreText;

    public float timer;
    [SerializeField]
    private Button button;
    [SerializeField]
    private TMP_Text buttonText;

    public float scoreMulti = 1;
    public bool activePartic;
    [SerializeField]
    private bool active;
    // Update is called once per frame
    void Update()
    {
        scoreText.text = score.ToString();
        buttonText.text = coinNeeded.ToString() + "c";

        if (score < coinNeeded || active)
        {
            button.interactable = false;
            return;
        }
        button.interactable = true;
    }

    public void Boost()
    {
        score -= coinNeeded;
        scoreMulti++;
        active = true;
        activePartic = true;
        StartCoroutine(countDown());

    }

    public IEnumerator countDown()
    {
        yield return new WaitForSeconds(timer);
        activePartic = false;
        // The multiplier returns to 1 rather than dropping by one step.
        scoreMulti = 1;
        active = false;

    }
}
