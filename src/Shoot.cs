/*
 * Runs a turret: its health fills a UI image whose canvas shows only below full health, enemies
 * subtract from it, and Charge toggles shooting. While shooting, one firing loop runs and the head
 * turns toward the player; at zero health it explodes and, if it was firing, stops the player's
 * beam and health drain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Shoot : MonoBehaviour
{
    public Transform shootpoint;
    public bool shooting;
    bool alreadyshooting;
    public GameObject modelhead, bulletprefab;
    public Transform target;
    public float health = 100;
    bool gotit;
    public GameObject lightpoint;
    private Vector3 targetPostition;
    public GameObject player;
    public Animator anim;
    public Image healthUI;
    public GameObject canvas, explotionparticle;
    void FixedUpdate()
    {
        if (healthUI.gameObject.activeInHierarchy)
            healthUI.fillAmount = (health / 100);

        // The canvas hides only at exactly 100, so any damage keeps it shown.
        if (health == 100)
        {
            canvas.gameObject.SetActive(false);
        }
        else
        {
            canvas.gameObject.SetActive(true);
        }

        // gotit stays true until shooting ends, so each shooting period starts one loop.
        if (shooting == true && gotit == false)
        {
            StartCoroutine(shootvoid());
            gotit = true;
        }
        if (shooting == false)
        {
            gotit = false;
            anim.SetBool("Shoot", false);
        }
        if (shooting == true && player != null)
        {
            modelhead.transform.LookAt(player.transform);
            // Only yaw is kept, turned 180 degrees, with pitch and roll zeroed.
            modelhead.transform.eulerAngles = new Vector3(0, modelhead.transform.eulerAngles.y - 180, 0);

        }
        if (player == null)
        {
            shooting = false;
            FindObjectOfType<AudioManager>().Stop("Beam");
        }

        if (health <= 0)
        {
            Instantiate(explotionparticle, gameObject.transform.position, Quaternion.identity);
            FindObjectOfType<AudioManager>().Play("Explotion");
            if (shooting == true)
            {
                GameManager.drain = false;
                FindObjectOfType<AudioManager>().Stop("Beam");
                player.GetComponent<Charge>().lineRenderer.enabled = false;
            }
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Each pass waits 0.7 s, fires a bullet along the head's rotation, then waits 0.3 s, giving
    /// one shot per second until shooting is false.
    /// </summary>
    IEnumerator shootvoid()
    {
        if (shooting == true)
        {
            anim.SetBool("Shoot", true);
            yield return new WaitForSeconds(.7f);
            Instantiate(bulletprefab, shootpoint.position, modelhead.transform.rotation);
            FindObjectOfType<AudioManager>().Play("Shoot");
            yield return new WaitForSeconds(.3f);
            StartCoroutine(shootvoid());
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Enemy")
        {
            target = other.transform;
        }
    }
}
