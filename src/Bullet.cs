/*
 * Flies along its own forward axis at bulletspeed units per second; touching an Enemy takes 50
 * health, two hits for a 100-health enemy, and removes the bullet.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float bulletspeed;
    public Rigidbody rb;

    private void FixedUpdate()
    {
        Destroy(gameObject, 6f);
        transform.Translate(0, 0, bulletspeed * Time.deltaTime, Space.Self);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Enemy")
        {

            other.GetComponent<Enemycon>().health -= 50;
            Destroy(gameObject);
        }
    }
}
