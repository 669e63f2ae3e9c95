/*
 * Drives one ball by launching it with a random sideways impulse, then adding impulses on each
 * collision according to what was hit. Hits on Wall-tagged objects raise the shared score in
 * GameScreenHandler, play a sound through the music source and grow forceMultiplier toward a
 * limit. The direction field records which side border was touched last and picks the branch used
 * for the wall rebound. Update copies GameScreenHandler's pause flag into Time.timeScale.
 */
using UnityEngine;

public class BallManager : MonoBehaviour
{
    public Rigidbody2D rigidbody2D;
    public float forceStrenght;
    public float forceMultiplier;
    public float forceMultiplierAddValue;
    public float forceMutliplierLimit;
    public int direction;
    public int minRandomX;
    public int maxRandomX;

    public AudioClip ballHitSound;

    DataHandler dataHandler = new DataHandler();

    void Start()
    {
        rigidbody2D = GetComponent<Rigidbody2D>();

        // Integer Random.Range excludes maxRandomX, so with -3 and 3 the value is one of -3 to 2,
        // and 0 counts as leftward (direction -1).
        int randomValue = Random.Range(minRandomX, maxRandomX);

        if (randomValue > 0)
        {
            direction = 1;
        }
        else
        {
            direction = -1;
        }

        rigidbody2D.AddRelativeForce(new Vector2(randomValue, 2), ForceMode2D.Impulse);
        
    }

    private void Update()
    {
        if (GameScreenHandler.Instance.gamePaused)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            // The sideways push grows with distance from x = 0; at x = 0.5 it is 1.5, halved to
            // 0.75 below.
            float centerDistance = transform.position.x * 3;

            // Scaling by smoothDeltaTime ties the push to frame time; strength 100 plus multiplier
            // 20 at 0.016 s gives 1.92, halved to 0.96.
            float calculatedY = (forceStrenght + forceMultiplier) * Time.smoothDeltaTime;

            rigidbody2D.AddForce(new Vector2(centerDistance / 2, calculatedY / 2), ForceMode2D.Impulse);
        }

        if (coll.gameObject.tag == "Wall")
        {
            GameScreenHandler.Instance.currentScore = GameScreenHandler.Instance.currentScore + 1;
            GameScreenHandler.Instance.backgroundMusicHandler.GetComponent<AudioSource>().PlayOneShot(ballHitSound);
            
            // Growth stops once the limit is reached or passed, so the final value can exceed the
            // limit by less than one step.
            if (forceMultiplier < forceMutliplierLimit)
            {
                forceMultiplier = forceMultiplier + forceMultiplierAddValue;
            }

            if (direction == 1)
            {
                float centerDistance = transform.position.x * 3;

                float calculatedY = (forceStrenght + forceMultiplier) * Time.smoothDeltaTime;

                rigidbody2D.AddForce(new Vector2(centerDistance, calculatedY), ForceMode2D.Impulse);
            }

            if (direction == -1)
            {
                // The two negations cancel, so this branch applies an x impulse of 3 times x, the
                // same as the direction 1 branch.
                float centerDistance = transform.position.x * 3 * -1;

                float calculatedY = (forceStrenght + forceMultiplier) * Time.smoothDeltaTime;

                rigidbody2D.AddForce(new Vector2(centerDistance * -1, calculatedY), ForceMode2D.Impulse);
            }

        }

        // Side borders push the ball back inward with a fixed sideways impulse and set direction
        // for the next wall rebound.
        if(coll.gameObject.name == "BorderLeft")
        {
            rigidbody2D.AddRelativeForce(new Vector2(forceStrenght * Time.smoothDeltaTime, 0) / 2, ForceMode2D.Impulse);
            direction = 1;
            
        }

        if (coll.gameObject.name == "BorderRight")
        {
            rigidbody2D.AddRelativeForce(new Vector2(-forceStrenght * Time.smoothDeltaTime, 0) / 2, ForceMode2D.Impulse);
            direction = -1;
            
        }

        if (coll.gameObject.name == "BorderTop")
        {
            rigidbody2D.AddRelativeForce(new Vector2(0, -(forceStrenght + forceMultiplier) * Time.smoothDeltaTime), ForceMode2D.Impulse);
        }
    }
}
