using UnityEngine;
using System.Collections;

public class SkeletonSettings : MonoBehaviour
{

	// Use this for initialization
    public Transform myTarget;
    public float health;
    public SamuraiSettings Player;
    public bool stop;
    public int scoreIncrement;

    public void Start()
    {
        stop = false;
        myTarget = GameObject.FindWithTag("Player").transform;

        // Remove clone from name
        string cloneRemove = transform.name.Replace("(Clone)", string.Empty);

        // Determine enemy type by name and apply change to variables
        if (cloneRemove == "SkeletonNormal")
        {
            health = 2;
            scoreIncrement = 1;
        }
        else if (cloneRemove == "SkeletonDark")
        {
            health = 5;
            scoreIncrement = 5;
        }
        else if (cloneRemove == "SkeletonFresh")
        {
            health = 7;
            scoreIncrement = 7;
        }
        else {
            // Any unlisted name becomes a 3-health enemy worth 3 points.
            scoreIncrement = 3;
            health = 3;
        }

        Player = GameObject.FindGameObjectWithTag("Player").GetComponent<SamuraiSettings>();
    }

    void Update()
    {

        // Reset rotation to 0
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);

		// Do actions when samarai is not dead
		if(!SamuraiSettings.dead)
		{
			//when not hit
			if (!stop)
			{
				// Make the enemy rotate towards the player
				transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (myTarget.position - transform.position), 20 * Time.deltaTime);

				// Make enemy move towards player if not close enough to attack
				if (Vector3.Distance (myTarget.position, transform.position) >= 2) {
						// Moves 2 units per second until within 2 units of the player.
						transform.position += transform.forward * 2 * Time.deltaTime;
				}
            
				// Make enemy attack when close enough
				if (Vector3.Distance (myTarget.position, transform.position) <= 2) {
						// Runs every frame while in range, so a new Attack coroutine and its
						// damage start each frame; the 2-second wait inside does not throttle
						// them.
						StartCoroutine (Attack ());
				} else {
						// Play run animation when not attacking
						animation.Play ("run");
				}
			}
			// Set enemy's positionto hit when attacked
			else if (health > 0)
				{
					// After a hit, stop is cleared in the same frame, so chasing resumes on the
					// next Update.
					if (!animation.IsPlaying ("gethit"))
					{
						animation.Play ("gethit");
					}					
					stop = false;			
				}
			// destroy enemy after death animation
			else {
					animation.Play ("die");
					// Destroy is delayed 1 second to let the death animation play; this branch
					// repeats each frame until then.
					Destroy (gameObject, 1);
			     }
		}
	}
         

    // Determins damage done to the enemy based off of the target
    public void DecreaseHealth(float dmg)
    {
        health -= dmg;
        stop = true;
    }

    // Enemy atack animations  
    public IEnumerator Attack()
    {
        animation.Play("attack");

        // Make enemy do a random amount of damage to the player
        float atk = Random.Range(0.005f, 0.01f);
        Player.DecreaseHealth(atk);

        yield return new WaitForSeconds(2);
    }
}
