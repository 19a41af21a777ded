using UnityEngine;

/// <summary>
/// The enemy stats that GeneticManager reads and writes, in gene order.
/// </summary>
public class EnemyController : MonoBehaviour
{
    public float hp;
    public float maxTravelDist;
    public float thrustForce;
    public float movDuration;
    public float rotDuration;
    public float flankRate;
    public float maxVariance;
    public float minVariance;
    public float bulletSpeed;
    public float bulletTravelDist;
    public float bulletDamage;
    public float damageToPlayer;
    public float age;
}
