/*
 * Each physics step moves this object a fraction smoothSpeed times deltaTime of the way toward
 * target plus offset; with 5 and 0.02 that is 10 percent.
 */
using UnityEngine;

public class Camera : MonoBehaviour
{
    public Transform target;
    public Vector3 offset;
    public float smoothSpeed;

    private void FixedUpdate()
    {
        if (target != null)
        {
            transform.position = Vector3.Lerp(transform.position, target.position + offset, smoothSpeed * Time.deltaTime);
        }
    }
}
