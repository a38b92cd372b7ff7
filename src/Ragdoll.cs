/*
 * Removes the spawned ragdoll object six seconds after it is created.
 */
using UnityEngine;

public class Ragdoll : MonoBehaviour
{
    void Start()
    {
        Destroy(gameObject, 6);
    }

    void Update()
    {
        
    }
}
