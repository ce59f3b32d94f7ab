/*
 * Physics controls for the player body. FixedUpdate reads held-direction flags, taken from keys
 * off Android or set by the UI handlers below, and probes points around the body. It then sets
 * horizontal velocity and spin, runs a queued jump and clamps angular speed. Update queues jump
 * presses, and jump allows two jumps until a collision with layer 8 resets the count. The
 * component disables itself in Awake, so nothing runs until it is enabled again.
 */
using UnityEngine;



public class Movement : MonoBehaviour {

    public GameObject contactPrefab;
    bool playing;

    Rigidbody2D PRB;
    public bool moveRight, moveLeft;
    bool jumpUp;
    public bool antigravity = false;
    float groundCheckRadius;
    /// <summary>
    /// 0 when grounded, 1 after the first jump; at 2 jump does nothing until a layer-8 collision
    /// resets it.
    /// </summary>
    public float jumpCount; //only two jumps!

    LayerMask groundLayer, wallLayer;

    Vector2 faceRight, faceLeft;
    float normalSpeed = 4;
    /// <summary>
    /// Direction of the jump impulse, reset to straight up in Awake.
    /// </summary>
    public Vector2 gravityVector = new Vector2(0, 1);

    float jumpForce = 400;

    float startScale = 1;

    Vector2 topSide, rightSide, botSide, leftSide;
    bool rightWall, leftWall,botWorldSpace,topWorldSpace;
    levelData ld;




    void Awake()
    {

        playing = true;
        groundLayer = LayerMask.GetMask("groundLayer");
        wallLayer = LayerMask.GetMask("wallLayer");
        PRB = gameObject.GetComponent<Rigidbody2D>();
        startScale = transform.localScale.x;
        topSide = new Vector2(transform.position.x, transform.position.y);
        groundCheckRadius = startScale;
        gravityVector = new Vector2(0, 1);
        // FixedUpdate and Update stay inactive until this component is enabled again.
        this.enabled = false;
        ld = FindObjectOfType<levelData>();
    }

    void FixedUpdate()
    {
        if (!playing || ld.lost)
        {
            return;
        }

        if (!checkXML.android)
        {
            moveRight = Input.GetKey(KeyCode.D);
            moveLeft = Input.GetKey(KeyCode.A);
        }
        
        float diff = 1.1f;

        // Probes sit 1.1 units from the centre; only the small side probes are limited to
        // wallLayer, so only walls block sideways movement.
        topSide = new Vector2(transform.position.x, transform.position.y + diff);
        rightSide = new Vector2(transform.position.x + diff, transform.position.y);
        botSide = new Vector2(transform.position.x, transform.position.y - diff);
        leftSide = new Vector2(transform.position.x - diff, transform.position.y);

        topWorldSpace = Physics2D.OverlapCircle(topSide, 0.4f);
        botWorldSpace = Physics2D.OverlapCircle(botSide, 0.4f);
        rightWall = Physics2D.OverlapCircle(rightSide, .1f, wallLayer);
        leftWall = Physics2D.OverlapCircle(leftSide, .1f, wallLayer);

        // Right wins when both are held; x velocity is set directly while y is kept, and the x
        // scale sign mirrors the body.
        if (moveRight && !rightWall)
        {
            PRB.AddTorque(-3.5f);
            transform.localScale = new Vector2(startScale, startScale);
            PRB.velocity = new Vector2(normalSpeed, PRB.velocity.y);
        }
        else if (moveLeft && !leftWall)
        {
            PRB.AddTorque(3.5f);
            transform.localScale = new Vector2(-startScale, startScale);
            PRB.velocity = new Vector2(-normalSpeed, PRB.velocity.y);
        }


        // The flag is consumed here, so each press gives at most one jump attempt.
        if (jumpUp )
        {
                jump();
                jumpUp = false;
        }


        // Spin is clamped to ±800 degrees per second in both directions.
        float maxAngularSpeed = 800;
        if (PRB.angularVelocity > maxAngularSpeed)
            PRB.angularVelocity = maxAngularSpeed;
        else if (PRB.angularVelocity < -maxAngularSpeed)
            PRB.angularVelocity = -maxAngularSpeed;

    }


    // GetKeyDown holds for one rendered frame only, so the press is kept until the next physics
    // step; presses while the game is paused are not kept.
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.W) && Time.timeScale > 0)
            jumpUp = true;
    }

    /// <summary>
    /// Vertical velocity is zeroed before the impulse of 10 along gravityVector, so jump height
    /// does not depend on falling speed; the second jump also adds spin.
    /// </summary>
    public void jump()
    {
        if (ld.lost)
        {
            return;
        }
        if (jumpCount == 0)
        {

            PRB.velocity = new Vector2(PRB.velocity.x, 0);
            Vector2 jumpForceWeight = 10f * gravityVector;
            PRB.AddForce(jumpForceWeight, ForceMode2D.Impulse);
            jumpCount += 1;
            transform.GetChild(0).GetComponent<ParticleSystem>().Emit(10);
        }
        else if (jumpCount == 1)
        {
            PRB.velocity = new Vector2(PRB.velocity.x, 0);
            Vector2 jumpForceWeight = 10f * gravityVector;
            PRB.AddForce(jumpForceWeight, ForceMode2D.Impulse);
            PRB.AddTorque(-50);
            jumpCount += 1;
            transform.GetChild(0).GetComponent<ParticleSystem>().Emit(10);
                       
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        // Any collision with an object on layer 8 restores both jumps.
        if (other.gameObject.layer == 8)
        {
            jumpCount = 0;
        }
        // Impacts at a relative speed of 10 or more against a sprite spawn one particle burst per
        // contact point, tinted to the sprite's colour and destroyed after 3 seconds.
        if (other.relativeVelocity.magnitude >= 10f && contactPrefab != null)
        {
            if (other.gameObject.GetComponent<SpriteRenderer>() != null)
            {
                Debug.Log("relative velo:   " + other.relativeVelocity.magnitude);

                foreach (ContactPoint2D cp in other.contacts)
                {
                    Vector2 current = cp.point;
                    GameObject contactParticle = Instantiate(contactPrefab, new Vector3(current.x, current.y, 0), Quaternion.identity);
                    Color partColor = other.gameObject.GetComponent<SpriteRenderer>().color;
                    contactParticle.GetComponent<ParticleSystem>().startColor = partColor;

                    Destroy(contactParticle, 3f);
                }

            }

        }

    }

    /// <summary>
    /// On Android these handlers are the only movement input, since FixedUpdate skips the keyboard
    /// there.
    /// </summary>
    public void moveRightDown()
    {
        moveRight = true;
    }

    public void moveRightUp()
    {
        moveRight = false;
    }

    public void moveLeftDown()
    {
        moveLeft = true;
    }

    public void moveLeftUp()
    {
        moveLeft = false;
    }

}
