using UnityEngine;

/// <summary>
/// Moves a platform by a fixed amount per frame, so its real speed depends on the frame rate.
/// </summary>
public class PlatformMovement : MonoBehaviour
{
    public float moveSpeed;
    string dir;
    // Start is called before the first frame update
    void Start()
    {
        // Reads the direction from the PlatformGen singleton, so a PlatformGen must have run Awake
        // before this Start.
        dir = PlatformGen.PGen.GetDir();
        if (dir == "up")
        {
            moveSpeed = .03f;
        } 
        else {
            moveSpeed = -.03f;
        }
        // First reversal after 10 seconds, then every 15 seconds.
        InvokeRepeating("ChangeDirection", 10f, 15f);
    }

    // Update is called once per frame
    void Update()
    {
        transform.position += new Vector3(0, moveSpeed, 0);

        if (transform.position.y >= 15 || transform.position.y <= -15)
        {
            Destroy(gameObject);
        }

    }

    /// <summary>
    /// Reverses the direction and makes the platform 3% faster at each pass.
    /// </summary>
    void ChangeDirection() {
        GameObject[] platforms = GameObject.FindGameObjectsWithTag("Platform");
        print(platforms.Length);
        moveSpeed *= -1.03f;
    }
}
