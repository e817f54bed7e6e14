/*
 * Fades a canvas group in to full opacity over two seconds, starting when the object starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class canvasFade : MonoBehaviour
{
    public CanvasGroup canvasGroup;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(FadeLoadingScreen(2.0f));
    }
    IEnumerator FadeLoadingScreen(float duration)
    {
        // Lerps from the current alpha toward 1; starting at 0, alpha is 0.5 after one of two
        // seconds. The loop ends just short of 1, so alpha is then set to exactly 1.
        float startValue = canvasGroup.alpha;
        float time = 0;

        while (time < duration)
        {
            canvasGroup.alpha = Mathf.Lerp(startValue, 1, time / duration);
            time += Time.deltaTime;
            yield return null;
        }

        canvasGroup.alpha = 1;
    }
}
