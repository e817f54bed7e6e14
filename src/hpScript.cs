using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class hpScript : MonoBehaviour
{
    public float selfHP = 3;
    [SerializeField]
    private TMP_Text hpText;
    // Update is called once per frame
    void Update()
    {
        hpText.text = selfHP.ToString();
        // At 0 or below, so lives lost in one step past 0 still end the game.
        if(selfHP <= 0)
        {
            SceneManager.LoadScene("deathScreen");
        }
    }
}
