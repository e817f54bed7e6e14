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
        // Exact equality: a value that skips past 0 would not end the game.
        if(selfHP == 0)
        {
            SceneManager.LoadScene("deathScreen");
        }
    }
}
