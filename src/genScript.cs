/*
 * Adds score to a shared Click on a fixed interval, with sound and a brief scale pulse, and
 * switches a child particle effect on or off to follow otherSc.activePartic.
 */
using UnityEngine;

public class genScript : MonoBehaviour
{

    [SerializeField]
    private float time = 2f;
    public Click coin;
    [SerializeField]
    private GameObject cube;
    [SerializeField]
    private Vector3 scaleChange;
    public float scorePlus;
    [SerializeField]
    private ParticleSystem child;

    [SerializeField]
    private bool izPlaying;
    public Click otherSc;

    [SerializeField]
    private AudioSource cubeAudio;

    void Start()
    {
        // The method is called by name with no initial delay, and time is read only here, so
        // changing it later does not change the rate.
        InvokeRepeating("scoreUpgrade", 0f, time);
    }

    void Awake()
    {

        cubeAudio = GetComponent<AudioSource>();

        child = transform.GetChild(0).GetComponentInChildren<ParticleSystem>();

        child.Stop();
    }

    private void FixedUpdate()
    {
        // izPlaying records the last state sent, so Play and Stop run only when the flag changes.
        if (otherSc.activePartic == true && izPlaying == false)
        {

            child.Play();
            izPlaying = true;

        }
        else if (otherSc.activePartic == false && izPlaying == true)
        {

            child.Stop();
            izPlaying = false;

        }

    }

    public void scoreUpgrade()
    {
        if (gameObject.tag == "cube")
        {
           
            cubeAudio.pitch = UnityEngine.Random.Range(.75f, 1f);
            cubeAudio.Play();
            // With scorePlus 2 and scoreMulti 3, each tick adds 6.
            coin.score += scorePlus* otherSc.scoreMulti;
            cube.transform.localScale += scaleChange;
            Invoke("scaleReset", .1f);
        }
        
    }

    public void scaleReset()
    {
        // Restores a fixed 4,4,4 rather than the scale the cube had before the pulse.
        cube.transform.localScale = new Vector3(4, 4, 4);
    }

    


}
