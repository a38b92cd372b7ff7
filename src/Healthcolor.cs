/*
 * Tints this renderer from the gradient, sampled at shared health divided by 100.
 */
using UnityEngine;

public class Healthcolor : MonoBehaviour
{
    public Gradient gradient;
    void Update()
    {
        gameObject.GetComponent<Renderer>().material.color = gradient.Evaluate(GameManager.health / 100);
    }
}
