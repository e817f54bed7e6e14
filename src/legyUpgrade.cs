/*
 * Upgrade handle placed beside a shooter. Awake finds the shooter as its parent's first child and
 * the Animator on that shooter's first child. A click raises the level, charges the price, doubles
 * it, swaps the animator controller and shortens the shooter's delay and cooldown. Update hides
 * the handle at level 10 or when coins fall short.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class legyUpgrade : MonoBehaviour
{
    public GameObject legy;
    public legyScript legyMunka;
    public GameObject legySprite;
    public Animator legyRenderer;
    public RuntimeAnimatorController[] sprites;

    public float upgLvl = 1;
    public float coinNeeded;
    public Click coin;

    private void Awake()
    {
        legy = transform.parent.GetChild(0).gameObject;
        legyMunka = legy.GetComponent<legyScript>();
        legySprite = legy.transform.GetChild(0).gameObject;
        legyRenderer = legySprite.GetComponent<Animator>();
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
        if (coin.score >= coinNeeded)
        {
            this.transform.localScale = new Vector3(0.3f, 0.3f, 1f);
        }
        if (upgLvl == 10)
        {
            this.transform.localScale = new Vector3(0f, 0f, 0f);
        }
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
        // Read after the increment, so level 2 uses sprites[0] and level 10 uses sprites[8];
        // sprites needs nine entries.
        legyRenderer.runtimeAnimatorController = sprites[(int)(upgLvl - 2)];
        // Each upgrade scales the cooldown by 0.82; from 2 s, one upgrade gives 1.64 s.
        legyMunka.fireSpeed *= 0.82f;
        legyMunka.waitSecond *= 0.9f;
    }
}
