/*
 * Sells a wipe of all enemies. Nuke charges the price, halts the spawner through canSpawn and
 * mainSwitch, destroys every object in both tag lists and starts NukeSec. After timeNeeded,
 * NukeSec turns spawning back on. Update refreshes the two lists, shows the price and enables the
 * button only when coins cover the price and no nuke is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class nukeScript : MonoBehaviour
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

    public void Nuke()
    {
        active = true;
        coin.score -= coinNeeded;
        szunyogSpawner.canSpawn = false;
        // mainSwitch makes a SpawnObject that is already waiting exit instead of setting canSpawn
        // again after its wait.
        szunyogSpawner.mainSwitch = true;
        // Uses the lists filled in the latest Update rather than a new search.
        if(allObjectWithTag.Length != 0)
        {
            foreach (GameObject x in allObjectWithTag)
            {
                Destroy(x);
            }
        }
        if (allObjectWithUnTag.Length != 0)
        {
            foreach (GameObject x in allObjectWithUnTag)
            {
                Destroy(x);
            }
        }
        StartCoroutine(NukeSec());
    }

    public IEnumerator NukeSec()
    {
        yield return new WaitForSeconds(timeNeeded);
        active = false;
        // Setting canSpawn lets the spawner's Update start a new SpawnObject cycle.
        szunyogSpawner.canSpawn = true;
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
