using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawner : MonoBehaviour
{
    public Transform[] spawns;
    Transform spawnplace;
    public GameObject gorilla;
    public static bool spawning;
    /// <summary>
    /// The interval starts at 10 seconds and shortens by 0.1 per enemy down to one second, so the
    /// 50th spawn comes about every 5 seconds.
    /// </summary>
    float rate = 10;
    bool started;
    
    void Start()
    {

    }

    void Update()
    {
        if (spawning == true)
        {
            // started keeps a single spawn loop running even though Update sees spawning every
            // frame.
            if (started == false)
            {
                StartCoroutine(spawn());
                started = true;
            }
        }
    }

    IEnumerator spawn()
    {
        if (spawning == true)
        {
            // Half the interval passes before each spawn and half after it.
            yield return new WaitForSeconds(rate / 2);
            spawnplace = spawns[Random.Range(0, spawns.Length)];
            Instantiate(gorilla, spawnplace.position, spawnplace.rotation);
            yield return new WaitForSeconds(rate / 2);
            if (rate > 1)
                rate -= 0.1f;
            StartCoroutine(spawn());
        }
    }
}
