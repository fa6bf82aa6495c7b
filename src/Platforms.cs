/*
 * Moves a platform down at speed units per second in its own local frame, and destroys it once its
 * height leaves the range -15 to 15.
 */
using UnityEngine;

public class Platforms : MonoBehaviour
{
    public enum Direction {Up, Down};
	public float speed;
    public Direction dir;
	// Use this for initialization
	void Start () {
        speed = 1;
	}
	
	// Update is called once per frame
	void Update () {
		float distanceToMove = Time.deltaTime*speed;
		transform.Translate(0, -distanceToMove, 0);

		if(transform.position.y >= 15 || transform.position.y <= -15)
		{
			Destroy(gameObject);
		}
	}

	public float GetSpeed() {
		return this.speed;
	}

	public void SetSpeed(float newSpeed) {
		this.speed = newSpeed;
	}
}
