/*
 * Buys shooters onto free slots. Awake places the first shooter and genNewObject places later ones
 * the same way. genNewObject spawns the prefab offset from a random slot, tags its first child
 * legy, starts a particle effect, swap-removes the slot, charges coin.score and doubles the price.
 * Update shows the price or "max level" and enables the button only when a slot is free and coins
 * cover the price.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class legyGen : MonoBehaviour
{
    [SerializeField]
    private GameObject[] allPlace;
    [SerializeField]
    private GameObject targetParent;
    public Click coin;
    public float coinNeeded = 5;
    public TMP_Text coinButton;
    public Button realButton;
    public Transform parent;

    private void Update()
    {
        if (allPlace.Length != 0)
        {
            coinButton.text = coinNeeded.ToString() + "c";
        }
        else
        {
            coinButton.text = "max level";
            realButton.interactable = false;
            return;
        }
        if (coin.score < coinNeeded)
        {
            realButton.interactable = false;
            return;
        }
        realButton.interactable = true;
    }
    private void Awake()
    {
        genNewObject();
    }

    public void genNewObject()
    {
        // As in cubeGen, any free slot can be chosen, and the used one is dropped below.
        int rand = Random.Range(0, allPlace.Length);
        // The spawn point is the slot's x plus 143 and z plus 39, with y fixed at -84. Unlike
        // cubeGen, no parent is given.
        GameObject x = Instantiate(targetParent, new Vector3(allPlace[rand].transform.position.x + 143, -84, allPlace[rand].transform.position.z + 39), Quaternion.Euler(0, 0, 0));
        // legyScript only fires when its object carries the legy tag.
        x.gameObject.transform.GetChild(0).gameObject.tag = "legy";
        // Child 0 must itself have a second child with a ParticleSystem.
        x.gameObject.transform.GetChild(0).gameObject.transform.GetChild(1).GetComponent<ParticleSystem>().Play();
        Destroy(allPlace[rand]);
        allPlace[rand] = allPlace[allPlace.Length - 1];
        System.Array.Resize(ref allPlace, allPlace.Length - 1);
        coin.score -= coinNeeded;
        // From 5, the Awake placement is charged too, so the prices shown run 10, 20, 40.
        coinNeeded *= 2;
    }
}
