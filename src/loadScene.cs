using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class loadScene : MonoBehaviour
{
    public string sceneToLoad;

    public AsyncOperation loadingOperation;

    public Slider progressBar;
    // Start is called before the first frame update
    void Start()
    {
       loadingOperation = SceneManager.LoadSceneAsync(sceneToLoad);
    }

    // Update is called once per frame
    void Update()
    {
        // Async load progress stops at 0.9 until activation, so dividing by 0.9 maps it to a full
        // bar.
        progressBar.value = Mathf.Clamp01(loadingOperation.progress / 0.9f);
    }
}
