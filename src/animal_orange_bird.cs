using UnityEngine;

public class animal_orange_bird : MonoBehaviour
{
    [SerializeField]
    Vector3 endPosition;

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime is the fixed step, so the bird moves one unit per second.
    /// </summary>
    private void FixedUpdate()
    {
        // Vector2.MoveTowards drops z, so the position's z becomes 0 every step.
        transform.position = Vector2.MoveTowards(transform.position, endPosition, Time.deltaTime);

        // Arrival is checked on both axes, since the bird may start level with its end point.
        if ((Vector2)transform.position == (Vector2)endPosition)
        {
            Destroy(gameObject);
        }
    }
}
