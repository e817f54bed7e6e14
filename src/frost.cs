/*
 * Sells a timed freeze. Frost charges the price, saves the spawner's speed in sa, sets that speed
 * to 0 and starts FrostSec. After timeNeeded, FrostSec restores the speed and clears active.
 * Update shows the price, refreshes both tag lists and enables the button only when coins cover
 * the price and no freeze is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class frost : MonoBehaviour
{
    public enemySpawn szunyogSpawner;
    public Click coin;
    public float coinNeeded;
    public TMP_Text coinButton;
    public Button realButton;
    public bool active;
    public float timeNeeded;
    [SerializeField]
    private GameObject[] allObjectWithTag;
    [SerializeField]
    private GameObject[] allObjectWithUnTag;

    [SerializeField]
    private float sa;
    public void Frost()
    {
        active = true;
        coin.score -= coinNeeded;
        // Saved before zeroing. While active is set, Update keeps the button off, which keeps a
        // second press from saving 0 here.
        sa = szunyogSpawner.speed;
        szunyogSpawner.speed = 0;
        StartCoroutine(FrostSec());
    }

    public IEnumerator FrostSec()
    {
        yield return new WaitForSeconds(timeNeeded);
        active = false;
        szunyogSpawner.speed = sa;
    }
    private void Update()
    {
        coinButton.text = coinNeeded.ToString() + "c";
        allObjectWithUnTag = GameObject.FindGameObjectsWithTag("szunyogUntag");
        allObjectWithTag = GameObject.FindGameObjectsWithTag("szunyog");
        if (coin.score < coinNeeded || active == true)
        {
            realButton.interactable = false;
            return;
        }
        realButton.interactable = true;
    }

}
