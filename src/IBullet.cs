/*
 * Lets a bullet be fired at a Transform or at a fixed point.
 */
using UnityEngine;

public interface IBullet
{
    void Fire(Transform target);
    void Fire(Vector3 point);
}
