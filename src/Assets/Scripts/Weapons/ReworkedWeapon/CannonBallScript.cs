/*
 * Projectile that uses the base hit handling unchanged.
 */
using UnityEngine;

public class CannonBallScript : Projectile
{
}
