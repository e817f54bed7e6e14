/*
 * Button handlers: Play loads SampleScene and Quit closes the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class playGame : MonoBehaviour
{

    public void Play()
    {
        SceneManager.LoadScene("SampleScene");
    }
    public void Quit()
    {
        Application.Quit();
    }

}
