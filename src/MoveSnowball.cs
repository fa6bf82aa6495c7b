/*
 * Moves the snowball each frame along direction at moveSpeed units per second, and schedules its
 * removal after three seconds.
 */
using UnityEngine;

public class MoveSnowball : MonoBehaviour
{
    public Vector3 direction;
    public int moveSpeed = 20;
    public string owner;

    void Update()
    {
        this.transform.Translate(direction * Time.deltaTime * moveSpeed);
        Destroy(gameObject, 3);
    }
}
