/*
 * Sells a timed reveal. Radar charges the price, hides area, retags every szunyogUntag enemy as
 * szunyog so shooters can target it, and makes the spawner tag new enemies szunyog. After
 * timeNeeded, RadarSec shows area again, reverts enemies tagged szunyog to szunyogUntag and
 * restores spawnMode. Update refreshes both tag lists, shows the price and enables the button only
 * when coins cover the price and no radar is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class radarScript : MonoBehaviour
{
    public enemySpawn szunyogSpawner;
    public Click coin;
    public float coinNeeded;
    public TMP_Text coinButton;
    public Button realButton;
    public bool active;
    public float timeNeeded;
    public GameObject area;
    [SerializeField]
    private GameObject[] allObjectWithUnTag;
    [SerializeField]
    private GameObject[] allObjectWithTag;
    public void Radar()
    {
        active = true;
        coin.score -= coinNeeded;
        area.SetActive(false);
        if (allObjectWithUnTag.Length != 0)
        {
            foreach (GameObject x in allObjectWithUnTag)
            {
                x.gameObject.tag = "szunyog";
            }
        }
        // While the radar runs, new spawns get the szunyog tag directly.
        szunyogSpawner.spawnMode = false;
        StartCoroutine(RadarSec());
    }

    public IEnumerator RadarSec()
    {
        yield return new WaitForSeconds(timeNeeded);
        active = false;
        area.SetActive(true);
        // Reverts every object tagged szunyog at the latest Update, including any that already had
        // that tag before Radar ran.
        if (allObjectWithTag.Length != 0)
        {
            foreach (GameObject x in allObjectWithTag)
            {
                x.gameObject.tag = "szunyogUntag";
            }
        }
        szunyogSpawner.spawnMode = true;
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
