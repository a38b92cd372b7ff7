/*
 * Handles the player's contact with turret sites and heal pads. Entering a Turretsite starts the
 * beam sound, shows a line toward the turret's lightpoint, sets GameManager.drain and makes that
 * turret shoot; leaving undoes all four. A Healthfill trigger toggles GameManager.fill the same
 * way.
 */
using UnityEngine;

public class Charge : MonoBehaviour
{
    private GameObject turret;
    public LineRenderer lineRenderer;
    public float lineDrawSpeed;
    float startTime; public float speed = 1;
    float journeyLength;

    private void Update()
    {
        if (turret != null && lineRenderer.enabled == true)
        {
            journeyLength = Vector3.Distance(gameObject.transform.position, turret.transform.position);
            float distCovered = (Time.time - startTime) * speed;
            // The beam tip advances speed units per second: with speed 1, 2 s elapsed and a 4-unit
            // gap, the fraction is 0.5, the midpoint; Lerp clamps anything past 1.
            float fractionOfJourney = distCovered / journeyLength;
            lineRenderer.SetPosition(0, transform.position);
            lineRenderer.SetPosition(1, Vector3.Lerp(gameObject.transform.position, turret.transform.position, fractionOfJourney));
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Turretsite")
        {
            FindObjectOfType<AudioManager>().Play("Beam");
            startTime = Time.time;
            lineRenderer.enabled = true;
            GameManager.drain = true;
            // Setting startTime just above restarts the beam growth from zero on each entry.
            turret = other.transform.parent.GetComponent<Shoot>().lightpoint;
            other.transform.parent.gameObject.GetComponent<Shoot>().shooting = true;
        }
        if (other.gameObject.tag == "Healthfill")
        {
            GameManager.fill = true;
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Turretsite")
        {
            FindObjectOfType<AudioManager>().Stop("Beam");
            turret = null;
            lineRenderer.enabled = false;
            GameManager.drain = false;
            other.transform.parent.gameObject.GetComponent<Shoot>().shooting = false;
        }
        if (other.gameObject.tag == "Healthfill")
        {
            GameManager.fill = false;
        }
    }
}
