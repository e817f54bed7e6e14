/*
 * Turns on the four spawners in stages and then destroys the spawner objects one second after the
 * boss stage starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class enemySpawnHandler : MonoBehaviour
{
    public enemySpawn baseEn;
    public GameObject baseSp;
    public enemySpawn trickyEn;
    public GameObject trickySp;
    public enemySpawn tankEn;
    public GameObject tankSp;
    public enemySpawn bossEn;
    public GameObject bossSp;
    [SerializeField]
    private float stageTime = 50;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Starter());
    }

    public IEnumerator Starter()
    {
        baseEn.canSpawn = true;
        // The waits add up: with stageTime 50, tricky starts at 25 s, tank at 62.5 s and boss at
        // 112.5 s.
        yield return new WaitForSeconds(stageTime * 0.5f);
        trickyEn.canSpawn = true;
        yield return new WaitForSeconds(stageTime * 0.75f);
        tankEn.canSpawn = true;
        yield return new WaitForSeconds(stageTime);
        bossEn.canSpawn = true;
        yield return new WaitForSeconds(1);
        Destroy(baseSp);
        Destroy(trickySp);
        Destroy(tankSp);
        Destroy(bossSp);
    }
}
