/*
 * Ends the game when a Player-tagged object enters this trigger, raising the ad counter only on
 * the first such entry.
 */
using UnityEngine;

public class DeadZone : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            if (!GameScreenHandler.Instance.gameOver)
            {
                AdManager.Instance.adCounter++;
            }

            GameScreenHandler.Instance.gameOver = true;
        }
    }
}
