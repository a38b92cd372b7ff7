/*
 * Walks an enemy forward until it stops in a turret site, where it damages the turret on a timer.
 * Reaching zero health swaps it for a ragdoll, plays a death sound and counts a kill in
 * GameManager; when spawning has stopped it is removed four seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemycon : MonoBehaviour
{
    Rigidbody rb;public float speed;
    bool halt;
    public Animator anim;
    public float health = 100;
    public GameObject ragdoll;
    GameObject turret;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    void Update()
    {
        if (!Spawner.spawning)
            Destroy(gameObject, 4);

        if (health <= 0)
        {
            Instantiate(ragdoll, transform.position, transform.rotation);
            Destroy(gameObject);
            FindObjectOfType<AudioManager>().Play("Death");
            GameManager.kills++;
        }

        if (!halt)
            rb.MovePosition(transform.position + transform.forward * Time.deltaTime * speed);

        if (turret == null)
        {
            anim.SetBool("Hit", false);
            halt = false;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Turretsite")
        {
            anim.SetBool("Hit", true);
            turret = other.transform.parent.gameObject;
            StopAllCoroutines();
            // Stopping earlier coroutines keeps a single hit chain per enemy.
            StartCoroutine(hit());
        }
        if (other.gameObject.tag == "Reroute")
        {
            transform.LookAt(GameObject.Find("Heal pad").transform);
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Turretsite")
        {
            halt = true;
        }
    }

    /// <summary>
    /// First hit after 1 s, then every 1.6 s while halted: a lone enemy takes a 100-health turret
    /// to zero on the fifth hit, at 7.4 s.
    /// </summary>
    IEnumerator hit()
    {
        yield return new WaitForSeconds(1);
        if (turret != null)
        {
            turret.GetComponent<Shoot>().health -= 20;
            FindObjectOfType<AudioManager>().Play("Hit");
        }
        if (halt)
        {
            yield return new WaitForSeconds(.6f);
            StartCoroutine(hit());
        }
    }
}
