using UnityEngine;

namespace HyperbitArsenal
{
    /// <summary>
    /// A fired projectile: it breaks the first ball it touches and ends at the top wall.
    /// </summary>
    public class HyperbitProjectileScript : MonoBehaviour
    {
        [HideInInspector]
        public Vector3 impactNormal;

        void OnTriggerEnter2D(Collider2D other)
        {
            switch (other.tag)
            {
                case "Ball":
                    Ball.CollisionEvent(gameObject, other.gameObject, true);
                    break;

                case "Destory_Wall":
                    Destroy(gameObject);
                    break;
            }
        }
    }
}
