/*
 * Moves the player's Rigidbody across the ground plane from the Horizontal and Vertical axes at
 * speed units per second, each physics step.
 */
using UnityEngine;

public class PlayerCont : MonoBehaviour
{
    Rigidbody rb;
    public float speed;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        float moveHorizontal = Input.GetAxis("Horizontal");
        float moveVertical = Input.GetAxis("Vertical");
        Vector3 movement = new Vector3(moveHorizontal, 0, moveVertical);
        rb.MovePosition(rb.position + movement * speed * Time.deltaTime);
    }
}
