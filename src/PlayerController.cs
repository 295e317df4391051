/*
 * Reads one player's movement, jump and stair input each frame and moves the character by writing
 * transform.position directly, using the Rigidbody2D mainly for vertical velocity and jump
 * impulses. Update computes speedX, may start a jump, applies movement, flips the sprite, sets the
 * walk animation and finally calls StairsUpdate to set the body constraints. Input axis names end
 * in the player enum value plus one, so P.one reads "Horizontal1" and "Jump1". OnStairs and
 * isJumping are also written by Stairs, and a collision with a Ground-tagged object clears the
 * jump state so a new jump can start.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Read once in Start from the PlayerSelector on the same object, which therefore must be
    /// present.
    /// </summary>
    private P player;
    public Rigidbody2D rb2d;
    private Animator anim;
    private Vector2 velocity;
    private SpriteRenderer render;

    public float Speed;
    public float JumpForce;

    [Header("Design")]
    [Range(0f, 90f)]
    public float JumpAngle; //angle of the jump force, in degrees
    [Range(0f, 1f)]
    public float VerticalJumpFactor;    //indica quanto va avanti durante un salto verticale. 0 = nessuno spostamento, 1 si sposta in avanti di circa Speed

    public float HspeedOnStair;
    public float ClimbingSpeed;

    public PlayerAudioController pac;

    public bool InfiniteJumps;
    public bool isJumping;
    /// <summary>
    /// Horizontal speed in units per second, recomputed every Update; at a jump press its size also
    /// chooses between a vertical jump and an angled jump.
    /// </summary>
    float speedX;

    /// <summary>
    /// Set by a jump started with almost no horizontal input and cleared on landing; while set,
    /// speedX is the absolute input times Speed, signed by moveInJumpDirection, e.g. input -0.6
    /// with Speed 5 gives -3.
    /// </summary>
    bool VerticalJumpRoutine;
    float moveInJumpDirection;    //direzione inputata dalo giocatore durante il salto
    public bool OnStairs;
    bool climbing;
    /// <summary>
    /// Cleared by a jump or by climbing and set on touching Ground; while it is true, StairsUpdate
    /// does not let the player climb down.
    /// </summary>
    private bool grounded;
    public bool isInMinigame = false; // nel caso in cui stai facendo il minigame

    public bool UnstoppableJump;    //true quando si appena finito di saltare, finche non si toglie il dito dal tasto di salto
    /// <summary>
    /// Mathf.Cos and Mathf.Sin take radians, e.g. 45 degrees becomes about 0.785.
    /// </summary>
    public float JumpAngleRad { get => JumpAngle * Mathf.Deg2Rad; }

    // Start is called before the first frame update
    void Start()
    {
        rb2d = transform.GetComponent<Rigidbody2D>();
        anim = transform.GetComponent<Animator>();
        render = transform.GetComponent<SpriteRenderer>();
        pac = transform.GetComponent<PlayerAudioController>();
        moveInJumpDirection = 0;
        player = GetComponent<PlayerSelector>().Player;
        climbing = false;
    }

    void StairsUpdate()
    {
        if (OnStairs)
        {
            if (!isJumping)
            {
                // With Y frozen, gravity cannot pull the player down the stairs, so height changes
                // only through the transform step below.
                rb2d.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
                float v = Input.GetAxisRaw("Vertical" + ((int)player + 1));
                if (Mathf.Abs(v) > 0.5f)
                {
                    if (!climbing)
                    {
                        climbing = true;
                    }
                    // Climbing up is always allowed, but climbing down only when not grounded,
                    // e.g. v = -1 while standing on Ground leaves the position unchanged.
                    if (Mathf.Sign(v) > 0 || (Mathf.Sign(v) < 0 && !grounded))
                    {
                        // Example: ClimbingSpeed 3, v = 1 and 60 frames per second give 0.05 units
                        // per frame.
                        transform.position += new Vector3(0, v * ClimbingSpeed * Time.deltaTime);
                        grounded = false;
                    }
                    return;
                }
                else
                {
                    climbing = false;
                    return;
                }
            }
            else
            {
                // During a jump Y is left free, so the jump arc can play out over the stairs.
                rb2d.constraints = RigidbodyConstraints2D.FreezeRotation;
                return;
            }
            
        }
        else
        {
            rb2d.constraints = RigidbodyConstraints2D.FreezeRotation;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (VerticalJumpRoutine)
        {
            speedX = Input.GetAxisRaw("Horizontal" + ((int)player + 1)) * Speed;
            if (Input.GetAxisRaw("Horizontal" + ((int)player + 1)) != 0)
                moveInJumpDirection = Mathf.Sign(Input.GetAxisRaw("Horizontal" + ((int)player + 1)));
            speedX = moveInJumpDirection * Mathf.Abs(Input.GetAxisRaw("Horizontal" + ((int)player + 1)) * Speed);
        }
        else
        {
            if (OnStairs)
            {
                speedX = Input.GetAxisRaw("Horizontal" + ((int)player + 1)) * HspeedOnStair;
            }
            else
            {
                speedX = Input.GetAxisRaw("Horizontal" + ((int)player + 1)) * Speed;
            }
        }

        // GetButtonDown is true only on the frame of the press; with InfiniteJumps isJumping is
        // never set, so every press jumps again.
        if (Input.GetButtonDown("Jump" + ((int)player + 1)))
        {
            if (!isJumping)
            {
            pac.PlayAudioFromList(pac.JumpClips, 1.2f);
                UnstoppableJump = true;
                grounded = false;

                ///// jump direction calculation (also in the case she is facing right or left)
                Vector2 jumpDirection = new Vector2(Mathf.Cos(JumpAngleRad), Mathf.Sin(JumpAngleRad)) * JumpForce;
                jumpDirection = render.flipX ? new Vector2(-jumpDirection.x, jumpDirection.y) : jumpDirection;

                // With |speedX| under 0.1 the jump goes straight up at JumpForce *
                // VerticalJumpFactor, e.g. 10 * 0.5 = 5, and horizontal motion during the jump is
                // left to VerticalJumpRoutine.
                if (Mathf.Abs(speedX) < 0.1f)
                {
                    rb2d.velocity = new Vector2(0, JumpForce * VerticalJumpFactor);
                    VerticalJumpRoutine = true;
                }
                else
                {
                    // The current horizontal velocity is kept, the vertical one is dropped and
                    // replaced by the jump vector's.
                    rb2d.velocity = new Vector2(rb2d.velocity.x, 0) + jumpDirection;
                }

                if (!InfiniteJumps)
                {
                    isJumping = true;
                }
            }
        }

        // Stairs checks this flag, so a jump button still held after jumping does not immediately
        // grab the stairs.
        if (Input.GetButtonUp("Jump" + ((int)player + 1)))
            UnstoppableJump = false;

        if (!OnStairs)
        {
            // Horizontal motion is written straight into the transform, so it follows the input
            // every frame rather than building up through the physics step.
            transform.position += new Vector3(speedX, rb2d.velocity.y) * Time.deltaTime;
        }
        else
        {
            speedX = Input.GetAxisRaw("Horizontal" + ((int)player + 1)) * HspeedOnStair;
            Debug.Log(HspeedOnStair);
            transform.position += new Vector3(speedX, rb2d.velocity.y) * Time.deltaTime;
        }

        // Inside the 0.1 dead zone flipX keeps its previous value, and that facing also sets the
        // horizontal sign of the next angled jump.
        if (Input.GetAxisRaw("Horizontal" + ((int)player + 1)) > 0.1f)                                   //right
        {
            render.flipX = false;
        }
        else if (Input.GetAxisRaw("Horizontal" + ((int)player + 1)) < -0.1f)                             //left
        {
            render.flipX = true;
        }
        
        // Any non-zero speedX counts as walking, including while in the air.
        anim.SetBool("IsWalking", speedX != 0);

        // StairsUpdate runs after movement, so the constraints it sets apply from the next physics
        // step.
        StairsUpdate();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (!InfiniteJumps)
        {
            if (collision.transform.tag == "Ground")
            {
                // The landing clip is skipped while another clip is still playing, so a jump sound
                // is not cut off.
                if(!pac.AudioSource.isPlaying)
                {
                    pac.PlayAudioFromList(pac.LandClips, 1.2f);
                }
                isJumping = false;
                VerticalJumpRoutine = false;
                moveInJumpDirection = 0;
                grounded = true;
            }
        }
    }
}
