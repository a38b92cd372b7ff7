/*
 * Ends the game when an Enemy-tagged collider reaches this trigger, through GameManager.Defeat.
 */
using UnityEngine;

public class Gem : MonoBehaviour
{
    public GameManager gm;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Enemy")
        {
            gm.Defeat();
        }
    }
}
