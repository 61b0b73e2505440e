using UnityEngine;

namespace HyperbitArsenal
{
    /// <summary>
    /// Fires one projectile per call from the spawn row. Each projectile prefab needs a Rigidbody2D
    /// and a HyperbitProjectileScript.
    /// </summary>
    public class HyperbitFireProjectile : MonoBehaviour
    {
        //Variables

        //speed variable, adjustable with the AdjustSpeed()
        public float speed = 1000f;

        //a variable to store the raycast hit to let's say play a decal later
        [HideInInspector]
        public RaycastHit hit;

        //set to hold any number of projectiles you want and cycle through/randomize
        public GameObject[] projectiles;

        //set spawn position
        public Transform spawnPosition;

        //the reference number to what projectiles we are holding in out array
        [HideInInspector]
        public int currentProjectile;

        void Start()
        {
        }

		/// <summary>
		/// Only X comes from the target. Y is always the spawn row's height, so shots rise from one
		/// line. currentProjectile must be a valid index into projectiles.
		/// </summary>
		public void SpawnMissile(Vector3 targetPoint)
		{
            // set for a 2D based missile projectile
			GameObject projectileHolder = Instantiate(projectiles[currentProjectile], new Vector2(targetPoint.x, spawnPosition.position.y), Quaternion.identity);

            // set the launching speed
			projectileHolder.GetComponent<Rigidbody2D>().AddForce(Vector2.up * speed);

            //set the projectile to have an impact normal
			projectileHolder.GetComponent<HyperbitProjectileScript>().impactNormal = new Vector3(1, 0, 1);
		}

        //function to change the speed, adjust all day, dogg
        public void AdjustSpeed(float newSpeed)
        {
            speed = newSpeed;
        }  
    }
}
