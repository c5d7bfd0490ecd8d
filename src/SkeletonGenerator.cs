/*
 * Spawns an enemy every ten seconds at a random spot, picking one of four prefabs by the player's
 * x position, which SamuraiSettings.Update copies each frame.
 */
using UnityEngine;
using System.Collections;

public class SkeletonGenerator : MonoBehaviour
{

	
    public Rigidbody[] Skeletons;
    public IEnumerator Start()
    {
        while (true)
        {
            // The integer form of Random.Range excludes its maximum, so x and z fall between 50
            // and 399.
            int posX = Random.Range(50, 400);
            float posY = Random.Range(0.555f, 50);
            int posZ = Random.Range(50, 400);
            int ran = Random.Range(0, 4);

            // Gaps between ranges fall through to Skeletons[3]; for example, x = 249.5 is neither
            // below 249 nor at least 250.
            if (SamuraiSettings.pos.x >= 200 && SamuraiSettings.pos.x < 249)
                Instantiate(Skeletons[0], new Vector3(posX, posY, posZ), Quaternion.identity);

            else if (SamuraiSettings.pos.x >= 250 && SamuraiSettings.pos.x < 269)
                Instantiate(Skeletons[1], new Vector3(posX, posY, posZ), Quaternion.identity);

            else if (SamuraiSettings.pos.x >= 270 && SamuraiSettings.pos.x < 299)
                Instantiate(Skeletons[2], new Vector3(posX, posY, posZ), Quaternion.identity);

            else
                Instantiate(Skeletons[3], new Vector3(posX, posY, posZ), Quaternion.identity);

            yield return new WaitForSeconds(10);
        }
    }
}
