/*
 * Buys cubes onto free slots. Awake places the first cube and each later genNewObject call places
 * another. genNewObject puts a cube at a random slot, removes that slot, charges coin.score and
 * doubles the price. Update shows the price, shows "max level" and disables the button once no
 * slots remain, and otherwise enables the button only when coins cover the price.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class cubeGen : MonoBehaviour
{
    [SerializeField]
    private GameObject[] allPlace;
    [SerializeField]
    private GameObject targetParent;
    public Click coin;
    public float coinNeeded = 20;
    public TMP_Text coinButton;
    public Button realButton;
    [SerializeField]
    private Transform parentClass;

    private void Update()
    {
        if(allPlace.Length != 0)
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
        // The integer Random.Range excludes its upper bound, so every free slot can be chosen.
        int rand = Random.Range(0, allPlace.Length);
        // Only x and z come from the slot; y is fixed at 0 and the new cube is parented under
        // parentClass.
        GameObject x = Instantiate(targetParent, new Vector3(allPlace[rand].transform.position.x, 0, allPlace[rand].transform.position.z), Quaternion.Euler(0, 0, 0), parentClass);
        x.gameObject.tag = "cube";
        // The used slot is destroyed and dropped from allPlace.
        Destroy(allPlace[rand]);
        // Swap-remove: the last slot moves into the used index and the array then shrinks by one,
        // so slot order is not kept but no gap is left.
        allPlace[rand] = allPlace[allPlace.Length - 1];
        System.Array.Resize(ref allPlace, allPlace.Length - 1);
        coin.score -= coinNeeded;
        // The Awake placement is charged too, so the first price shown is 40, then 80, 160.
        coinNeeded *= 2;
    }
}
