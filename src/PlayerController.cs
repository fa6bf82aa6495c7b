using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour {

    /// <summary>
    /// Static, so every player flips the same shared flag.
    /// </summary>
    public static bool isFliped = false;

	[SerializeField] private int m_lives;
    [SerializeField] private float m_JumpForce = 1000f;							// Amount of force added when the player jumps.
    [SerializeField] private LayerMask m_WhatIsGround;							// A mask determining what is ground to the character
    [SerializeField] private LayerMask m_WhatIsDeath;                           // A mask determining what is deadly to the character
    [SerializeField] private Transform m_GroundCheck;							// A position marking where to check if the player is grounded.
    [SerializeField] private Transform m_CeilingCheck;							// A position marking where to check for ceilings
	public bool isFrozen = false;

	private bool m_Grounded;			// Whether or not the player is grounded.
    private bool m_Deadly;              // Whether or not the player has touched an object that can cause death

	private Rigidbody2D m_RigidBody;
    private bool m_FacingRight = true;  // For determining which way the player is currently facing.
	private SpriteRenderer m_SpriteRenderer;
	private Animator m_Animator;
	
	private bool isInvulnerable = false;
	private Text LifeCounter;


    private void Awake()
    {
		m_SpriteRenderer = GetComponent<SpriteRenderer>();
		m_Animator = GetComponent<Animator>();
		m_RigidBody = GetComponent<Rigidbody2D> ();

		// Each player's life label is found by the object name, so the players must be named
		// Player1 or Player2 for the labels to match.
		if (transform.name == "Player1")
		{
			LifeCounter = GameObject.Find("P1Lives").GetComponent<Text>();
		}
		else
		{
			LifeCounter = GameObject.Find("P2Lives").GetComponent<Text>();
		}
		SetLivesText();
    }

    private void FixedUpdate()
    {
        // Both flags are reset every physics step and only set again by this step's overlap
        // checks.
        m_Grounded = false;
        m_Deadly = false;

        // The player is grounded if an overlap box at the groundcheck position hits anything designated as ground
        Collider2D groundBelow = Physics2D.OverlapBox(m_GroundCheck.position, new Vector2(1, 1), 0, m_WhatIsGround);
        if (groundBelow != null && groundBelow.gameObject != gameObject)
        {
            m_Grounded = true;
            // Parenting to the platform underfoot lets the player ride along with it, and leaving
            // the ground clears the parent.
            transform.parent = groundBelow.transform;
        } 
        else {
            transform.parent = null;
        }

        // Same thing as grounded but now for deadly objects
        Collider2D deadlyBelow = Physics2D.OverlapBox(m_GroundCheck.position, new Vector2(1, 1), 0, m_WhatIsDeath);
        Collider2D deadlyAbove = Physics2D.OverlapBox(m_CeilingCheck.position, new Vector2(1, 1), 0, m_WhatIsDeath);
        if ((deadlyBelow != null && deadlyBelow.gameObject != gameObject) || (deadlyAbove != null && deadlyAbove.gameObject != gameObject))
        {
            m_Deadly = true;
        }
	}

	/// <summary>
	/// Gives two seconds of immunity, started when a life is taken.
	/// </summary>
	IEnumerator invulnerable()
    {
		isInvulnerable = true;
		yield return new WaitForSeconds(2);
		isInvulnerable = false;
	}
	
	/// <summary>
	/// Two-second freeze, and the animator mirrors the flag so the frozen pose shows.
	/// </summary>
	IEnumerator FreezePlayer()
    {
		isFrozen = true;
		m_Animator.SetBool("isFrozen", isFrozen);
		yield return new WaitForSeconds(2);
		isFrozen = false;
		m_Animator.SetBool("isFrozen", isFrozen);
	}

	void OnCollisionEnter2D(Collision2D collision)
    {
		// A player is not frozen by their own snowball, because the owner holds the thrower's
		// object name.
		if(collision.collider.tag == "Snowball" && collision.gameObject.GetComponent<MoveSnowball>().owner != transform.name)
		{
			Destroy(collision.gameObject);
			StartCoroutine(FreezePlayer());
		}
	}

    public void Move(float move, bool jump)
    {
		// Horizontal speed is set directly and the vertical speed is kept, so gravity and jumps
		// still apply.
        m_RigidBody.velocity = new Vector2 (move * 10, m_RigidBody.velocity.y);

        // If the input is moving the player right and the player is facing left...
        if (move > 0 && !m_FacingRight)
        {
            // ... flip the player.
            Flip();
        }
        // Otherwise if the input is moving the player left and the player is facing right...
        else if (move < 0 && m_FacingRight)
        {
            // ... flip the player.
            Flip();
        }

        // If the player should jump...
        if (m_Grounded && jump)
        {
			// Clearing the flag stops a second jump force before the next ground check.
			m_Grounded = false;
			// Add a vertical force to the player.
			m_RigidBody.AddForce(new Vector2(0f, m_JumpForce));

		}

        // If the player got got by deadly object
        if (m_Deadly)
        {
            // Respawns near the top centre with its motion cleared, even when no life is taken.
            m_RigidBody.MovePosition(new Vector2(Random.Range(-3f, 3f), 3f));
            m_RigidBody.velocity = new Vector2(0f, 0f);

			// A hit at zero lives ends the match, and a hit while invulnerable costs nothing.
			if(m_lives > 0 && !isInvulnerable)
			{
				m_lives = m_lives - 1;
				SetLivesText();
				StartCoroutine(invulnerable());
			}
			else if(!isInvulnerable)
			{
				if(transform.name == "Player1"){
					SceneManager.LoadScene("P2Win");
				}
				else{
					SceneManager.LoadScene("P1Win");
				}
			}
        }

		m_Animator.SetBool ("isGrounded", m_Grounded);
		// The value is divided by 10 to undo the scaling applied when velocity was set.
		m_Animator.SetFloat ("Speed", Mathf.Abs (m_RigidBody.velocity.x / 10));
    }

    private void Flip()
    {
		isFliped = !isFliped;
        // Switch the way the player is labelled as facing.
        m_FacingRight = !m_FacingRight;

        // Multiply the player's x local scale by -1.
        Vector2 theScale = transform.localScale;
        // Turns the sprite and its children around, including the snowball spawn and end points.
        theScale.x *= -1;
        transform.localScale = theScale;
    }

	void SetLivesText()
	{
		LifeCounter.text = "Lives: " + m_lives.ToString();
	}
}
