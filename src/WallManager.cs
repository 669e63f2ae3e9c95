/*
 * Removes a placed wall after a Player-tagged object hits it: the collider turns off at once, the
 * hit animation plays, and after a short delay the wall is destroyed and TouchHandler's wall count
 * drops by one. All walls are also destroyed on game over.
 */
using UnityEngine;

public class WallManager : MonoBehaviour
{
    public Animator animator;
    bool hit;
    private float animationTimer = 3;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            GetComponent<BoxCollider2D>().enabled = false;
            hit = true;
        }
    }

    private void Update()
    {
        if (hit)
        {
            // The timer starts at 3 and falls by 10 per second, so removal takes about 0.3
            // seconds.
            animationTimer = animationTimer - 10 * Time.smoothDeltaTime;
            animator.SetBool("hitted", true);

            if (animationTimer <= 0)
            {
                TouchHandler.Instance.placedWalls = TouchHandler.Instance.placedWalls - 1;
                Destroy(gameObject);
            }
        }

        if (GameScreenHandler.Instance.gameOver)
        {
            Destroy(gameObject);
        }
    }
}
