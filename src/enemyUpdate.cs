/*
 * Moves an enemy toward target at the spawner's speed times multiplier and turns its forward axis
 * away from the target. It removes the enemy once hp reaches zero, and a boss's death loads
 * winGame. Trigger callbacks tag the enemy for shooters, take a life at the deleter and count
 * bullet hits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class enemyUpdate : MonoBehaviour
{
    public Transform target;
    public bool canMoveToTarget = true;
    public float hp = 1;

    [SerializeField]
    private float multiplier = 1;
    public enemySpawn main;
    public float RotationSpeed;
    private Quaternion lookRotation;
    private Vector3 direction;
    public hpScript mainHP;
    [SerializeField]
    private bool boss;
    // Update is called once per frame
    void Update()
    {
        if(canMoveToTarget == true)
        {
            // main.speed is read every frame, so setting the spawner's speed to 0 stops movement
            // at once.
            float speed = main.speed * Time.deltaTime * multiplier;
            transform.position = Vector3.MoveTowards(transform.position, target.position, speed);
        }
        direction = (target.position - this.transform.position).normalized;
        lookRotation = Quaternion.LookRotation(-direction);
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * RotationSpeed);
        // hp only drops in OnTriggerEnter, so this check removes the enemy on the next Update.
        if (hp <= 0)
        {
            Destroy(this.gameObject);
            if (boss == true)
            {
                SceneManager.LoadScene("winGame");
            }
        }
    }
    void OnTriggerStay(Collider other)
    {
        // The szunyog tag is what legyScript searches for, so enemies inside tagAdder become
        // targets.
        if (other.gameObject.name == "tagAdder")
        {
            this.gameObject.tag = "szunyog";
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Reaching the deleter costs one life on mainHP and removes the enemy.
        if (other.gameObject.name == "deleter")
        {
            mainHP.selfHP--;
            Destroy(this.gameObject);
        }
        // Matched by the clone's name, so only instances of a prefab named bullet count as hits.
        if (other.gameObject.name == "bullet(Clone)")
        {
            hp -= 1;
            Destroy(other.gameObject);
        }
    }
}
