using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Upgrade handle that sits under a cube. A click doubles scorePlus on the cube's genScript,
/// charges the price, doubles it and shifts the cube's colour. Update hides the handle by scaling
/// it to zero at level 10 or when coins fall short.
/// </summary>
public class cubeUpgrade : MonoBehaviour
{
    public GameObject cube;
    public genScript cubeMunka;
    public float upgLvl = 1;
    public float coinNeeded;
    public Click coin;

    private void Awake()
    {
        // The cube is taken from the parent, so this object must be its child.
        cube = this.transform.parent.gameObject;
        cubeMunka = cube.GetComponent<genScript>();
    }
    private void OnMouseOver()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Upgrade();
        }
    }
    private void Update()
    {
        if(coin.score >= coinNeeded)
        {
            this.transform.localScale = new Vector3(0.1f, 0.15f, 0.25f);
        }
        if (upgLvl == 10)
        {
            this.transform.localScale = new Vector3(0f, 0f, 0f);
        }
        // Checked last, so a shortfall overrides the visible scale set above.
        if (coin.score < coinNeeded)
        {
            this.transform.localScale = new Vector3(0f, 0f, 0f);
        }
    }

    private void Upgrade()
    {
        
        upgLvl++;
        coin.score -= coinNeeded;
        coinNeeded *= 2;
        cubeMunka.scorePlus *= 2;
        cube.GetComponent<Renderer>().material.color += new Color(0.15f,0.1f,-0.15f);
    }
}
