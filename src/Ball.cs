using UnityEngine;

public class Ball : MonoBehaviour
{
    /// <summary>
    /// The ball breaks and the round counts the hit; a projectile weapon breaks with it, the beam
    /// goes on.
    /// </summary>
    public static void CollisionEvent(GameObject weapon, GameObject ball, bool bDestroyWeapon)
    {
        SpawnBallAssist.main.CountHit();
        TimeBubble.Bubbling(ProjectParameters.main.addTime, ball.transform);
        Destroy(ball);
        if (bDestroyWeapon)
            Destroy(weapon);
    }
}
