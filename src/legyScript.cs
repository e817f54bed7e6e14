/*
 * Aims at enemies and fires bullets at them. Each frame Update collects objects tagged szunyog.
 * When any exist, FindNearest picks the one closest to szunyogTarget and turns toward it. When
 * canSpawn is set and this object is tagged legy, Update starts Fire. Fire clears canSpawn, waits
 * a random delay, launches a bullet along transform.forward with a randomly pitched sound, then
 * waits a cooldown before setting canSpawn again. Starter holds fire for two seconds after Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class legyScript : MonoBehaviour
{
    public Rigidbody bullet;
    [SerializeField]
    private GameObject target;
    [SerializeField]
    private GameObject[] allObjectWithTag;
    public GameObject nearestObject;
    public float bulletSpeed = 30f;
    public float fireSpeed = 2;
    public float waitSecond = 0.1f;

    [SerializeField]
    private float RotationSpeed;
    [SerializeField]
    private Quaternion lookRotation;
    [SerializeField]
    private Vector3 direction;

    [SerializeField]
    private bool canSpawn = true;

    [SerializeField]
    private GameObject szunyogTarget;
    [SerializeField]
    private AudioSource legyAudio;
    private IEnumerator Fire()
    {
        canSpawn = false;
        // The delay falls between waitSecond and 1.5 times waitSecond; at 0.1 that is 0.1 to 0.15
        // s.
        yield return new WaitForSeconds(Random.Range(waitSecond, waitSecond*1.5f));
        // The bullet appears 0.1 below the shooter, turned 90 degrees on x, and is parented to
        // target.
        Rigidbody obj = Instantiate(bullet, new Vector3(transform.position.x, transform.position.y - 0.1f, transform.position.z), Quaternion.Euler(90, 0, 0), target.transform);
        obj.velocity = transform.forward * bulletSpeed;
        legyAudio.pitch = Random.Range(0.6f, 0.9f);
        legyAudio.Play();
        // With fireSpeed 2 the cooldown is 2 to 2.6 s, and canSpawn stays false for that long.
        yield return new WaitForSeconds(Random.Range(fireSpeed, fireSpeed*1.3f));
        canSpawn = true;
    }
    private IEnumerator Starter()
    {
        canSpawn = false;
        yield return new WaitForSeconds(2);
        canSpawn = true;
    }
    public void Awake()
    {
        legyAudio = GetComponent<AudioSource>();
        StartCoroutine(Starter());
    }
    public void Update()
    {
        allObjectWithTag = GameObject.FindGameObjectsWithTag("szunyog");
        if (allObjectWithTag.Length != 0)
        {
            FindNearest();
        }
        // When the nearest object has one of these names, canSpawn is set to true here, so Fire
        // starts this frame even during a cooldown.
        if (nearestObject.name == "base_szunyog_0" || nearestObject.name == "tankito_0" || nearestObject.name == "tricky_szunyog_0" || nearestObject.name == "bossquito")
        {
            canSpawn = true;
        }
        // legyGen gives this tag, so shooters placed by it can fire.
        if (canSpawn == true && this.gameObject.tag == "legy")
        {
            StartCoroutine(Fire());
        }
    }
    public void FindNearest()
    {
        // Linear scan seeded with the first element; Update only calls it when the array is not
        // empty.
        nearestObject = allObjectWithTag[0];
        // Distances are measured from szunyogTarget rather than from the shooter.
        float distToNearestObj = Vector3.Distance(szunyogTarget.transform.position, nearestObject.transform.position);
        for (int i = 1; i < allObjectWithTag.Length; i++)
        {
            float distToThisObj = Vector3.Distance(szunyogTarget.transform.position, allObjectWithTag[i].transform.position);
            if (distToThisObj < distToNearestObj)
            {
                nearestObject = allObjectWithTag[i];
                distToNearestObj = distToThisObj;
            }
        }
        Debug.DrawLine(szunyogTarget.transform.position, nearestObject.transform.position, Color.red);
        // Both the direction and the starting rotation of the Slerp come from target, not from
        // this transform.
        direction = (nearestObject.transform.position - target.transform.position).normalized;
        lookRotation = Quaternion.LookRotation(direction);
        transform.rotation = Quaternion.Slerp(target.transform.rotation, lookRotation, Time.deltaTime * RotationSpeed);
    }
}
