/*
 * Reads one player's keys each frame and passes the resulting walk and jump input to
 * PlayerController.Move in the physics step. Awake picks the keys by the object's name, and they
 * are reshuffled every 15 seconds, with a banner shown briefly at each switch. The shoot key plays
 * the attack animation and, 0.4 seconds later, fires a snowball prefab toward the side the player
 * faces, at most effectSpawnRate times per second.
 */
using UnityEngine;
using System.Collections;

public class PlayerMovement : MonoBehaviour {

    private Animator m_Animator;

    #region Public Variables

    //Controller is to access the charactercontrols script
	public PlayerController controller;

    public float movementSpeed = 40f;

    public float effectSpawnRate = 10;

    #endregion
	
    public LayerMask snowballHitable;

	Transform firePoint;
    Transform endPoint;

    public Transform snowBallPrefab;
	public Transform snowBall2Prefab;
    public Vector3 snowballDir;

    float timeToSpawnEffect = 0;

    //move is the value used by horizontal axis for a/d movement
    float move = 0;
    
    //Bool value to check if the player is jumping or not
    bool jump = false;

    /// <summary>
    /// Slots by role: 0 walks right, 1 walks left, 2 jumps, 3 shoots.
    /// </summary>
    KeyCode[] controls = new KeyCode[4];
    public GameObject SwitchBanner;

    GameInputManager inputGenerator;

   

    void Awake()
    {
        if (gameObject.name.Equals("Player1"))
        {
            controls[0] = KeyCode.D;
            controls[1] = KeyCode.A;
            controls[2] = KeyCode.W;
            controls[3] = KeyCode.S;
        }
        else if (gameObject.name.Equals("Player2")){
            controls[0] = KeyCode.RightArrow;
            controls[1] = KeyCode.LeftArrow;
            controls[2] = KeyCode.UpArrow;
            controls[3] = KeyCode.DownArrow;
        }

        // ShootPlayer and Effect both need these two children, and a missing one is only logged
        // here.
        firePoint = transform.Find("SnowballSpawn");
        if (firePoint == null)
        {
            Debug.LogError(" Cannot find the FiringPoint component");
        }

        endPoint = transform.Find("EndPoint");
        if (endPoint == null)
        {
            Debug.LogError(" Cannot find the EndPoint component");
        }

		m_Animator = GetComponent<Animator>();
    }

    void Start()
    {
        InvokeRepeating("SetControls", 15f, 15f);
    }

    void Update () 
	{
        // While frozen, only the release of a direction key is read, so a walk still stops when
        // its key is let go.
        if (!transform.GetComponent<PlayerController>().isFrozen)
        {
            // Pressing either walk key overwrites move, so the latest press wins, and releasing
            // either walk key stops the walk.
            if (Input.GetKeyDown(controls[0]))
            {
                move = 1 * movementSpeed;
            }
            if (Input.GetKeyUp(controls[0]))
            {
                move = 0;
            }
            if (Input.GetKeyDown(controls[1]))
            {
                move = -1 * movementSpeed;
            }
            if (Input.GetKeyUp(controls[1]))
            {
                move = 0;
            }
            if (Input.GetKeyDown(controls[2]))
            {
                // jump stays true until its key is released or the next physics step clears it.
                jump = true;
            }
            if (Input.GetKeyUp(controls[2]))
            {
                jump = false;
            }
            if (Input.GetKeyDown(controls[3]))
            {
                Shoot();
            }
        }
        else if (Input.GetKeyUp(controls[0]) || Input.GetKeyUp(controls[1]))
        {
            move = 0;
        }
    }
	
	void FixedUpdate ()
	{
		// Move the character
		controller.Move(move * Time.fixedDeltaTime, jump);
        // Clearing jump each step turns one press into a single jump request. With movementSpeed
        // 40 and a 0.02 second fixed step, Move gets 0.8 and sets a horizontal velocity of 8.
        jump = false;
	}

    void SetControls() {
        // A new manager is built so the key table is set for this player's name before it
        // is shuffled.
        inputGenerator = new GameInputManager(gameObject.name);
        // The shuffle keeps this player's keys but gives them new roles, so W may come to shoot,
        // for example.
        controls = inputGenerator.getRandomKeys();
        // A held key's release would be missed once the keys change.
        move = 0;

        StartCoroutine(ControlSwitchMessage());
    }

    IEnumerator ControlSwitchMessage()
    {
        SwitchBanner.SetActive(true);
        yield return new WaitForSeconds(.7f);
        SwitchBanner.SetActive(false);
    }

    private void Shoot()
    {
        StartCoroutine(AttackPlayer());
        // Both coroutines start together, and the shot waits the same 0.4 seconds as the attack
        // animation.
        StartCoroutine(ShootPlayer());
    }

    private IEnumerator AttackPlayer()
    {
        m_Animator.SetBool("isAttacking", true);
        yield return new WaitForSeconds(0.4f);
        m_Animator.SetBool("isAttacking", false);
        m_Animator.Play("Stand");
    }

    IEnumerator ShootPlayer() {
        yield return new WaitForSeconds(0.4f);

        // EndPoint is a child, so it switches sides when Flip mirrors the scale, and its side
        // shows which way the player faces.
        if(endPoint.position.x > transform.position.x)
        {
            snowballDir = Vector3.right;
        }
        else
        {
            snowballDir = Vector3.left;
        }

        Vector2 firePointPosition = new Vector2(firePoint.position.x, firePoint.position.y);
        Vector2 endPointPosition = new Vector2(endPoint.position.x, endPoint.position.y);
        Physics2D.Raycast(firePointPosition, endPointPosition - firePointPosition, 100, snowballHitable);

        if (Time.time >= timeToSpawnEffect)
        {
            Effect();
            // With effectSpawnRate 10, the next snowball can appear no sooner than 0.1 seconds
            // after the last one.
            timeToSpawnEffect = Time.time + 1 / effectSpawnRate;
        }
    }

    void Effect() {
        // The values are set on the prefab so the new copy inherits them, and owner lets
        // PlayerController ignore the shooter's own snowballs.
        snowBallPrefab.GetComponent<MoveSnowball>().direction = snowballDir;
        snowBallPrefab.GetComponent<MoveSnowball>().owner = transform.name;
        Instantiate(snowBallPrefab, firePoint.position, firePoint.rotation);
    }
}
