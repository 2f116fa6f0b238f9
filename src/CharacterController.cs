using UnityEngine;

/// <summary>
/// Drives both players from one keyboard: player 1 uses the Horizontal and Jump inputs, player 2
/// uses Horizontal2 and Jump2, and OffSwitch toggles the shared magnet.
/// </summary>
public class CharacterController : MonoBehaviour
{
    public GameObject player1, player2;
    private Rigidbody2D rbPlayer1, rbPlayer2;
    private Collider2D cPlayer1, cPlayer2;
    public LayerMask layerMaskForGrounded;
    public Magnetism magnet;
    private Animator anim1, anim2;
    public float speed = 10;
    public float jump = 2;
    public float isGroundedRayLength = 0.1f;

    void Start()
    {
        rbPlayer1 = player1.GetComponent<Rigidbody2D>();   //Grab the RigidBody of the player1
        rbPlayer2 = player2.GetComponent<Rigidbody2D>();   //Grab the RigidBody of the player2

        cPlayer1 = player1.GetComponent<Collider2D>();   //Grab the Collider of the player1
        cPlayer2 = player2.GetComponent<Collider2D>();   //Grab the Collider of the player2

        anim1 = player1.GetComponent<Animator>();
        anim2 = player2.GetComponent<Animator>();
    }

    void Update()
    {
        if (Input.GetButton("Quit")){
            Application.Quit();
        }

        // All four values stay 0 for a player who is airborne, so no steering or jumping is added
        // mid-air.
        float x = 0f, x2 = 0f, jumpHold = 0f, jump2Hold=0f; //Setup temporary floats to use instead of Velocity every single time depending on if it's on the YAxis or XAxis

        if (isGrounded(cPlayer1)) {//If player 1 is on the ground, set the x to Axis, otherwise ignore it and leave it at 0. If jump is pressed and player 1 is on the ground, set jumpHold to jump, else ignore it and leave it at 0. 

            x = Input.GetAxis("Horizontal");
            rbPlayer1.velocity = new Vector2(0, rbPlayer1.velocity.y);
            // GetButtonDown is true only on the frame the key goes down, so holding jump gives a
            // single impulse.
            jumpHold = (Input.GetButtonDown("Jump"))? jump : 0f; //If the jump is pressed in, apply it, else ignore it. 

            // Scale flips the sprite; x of exactly 0 faces right, so an idle player always turns
            // to face right.
            if (x < 0) {
                player1.transform.localScale = new Vector3(-1,1,1);
            } else {
                player1.transform.localScale = new Vector3(1,1,1);
            }

            if (x != 0) {
                anim1.SetBool("Walking", true);
            } else {
                anim1.SetBool("Walking", false);
            }

            if (jumpHold != 0) {
                anim1.SetBool("Jumping", true);
            } else {
                anim1.SetBool("Jumping", false);
            }
        }

        if (isGrounded(cPlayer2)){ //If player 2 is on the ground, set the x2 to Axis, otherwise ignore it and leave it at 0. If jump is pressed and player 2 is on the ground, set jump2Hold to jump, else ignore it and leave it at 0. 
            x2 = Input.GetAxis("Horizontal2");
            rbPlayer2.velocity = new Vector2(0, rbPlayer2.velocity.y);

            jump2Hold = (Input.GetButtonDown("Jump2"))? jump : 0f;

            if (x2 < 0) {
                player2.transform.localScale = new Vector3(-1,1,1);
            } else {
                player2.transform.localScale = new Vector3(1,1,1);
            }

            if (x2 != 0) {
                anim2.SetBool("Walking", true);
            } else {
                anim2.SetBool("Walking", false);
            }

            if (jump2Hold != 0) {
                anim2.SetBool("Jumping", true);
            } else {
                anim2.SetBool("Jumping", false);
            }
        }

        //Apply Velocity with the temporary floats, x, x2, jumpHold, jump2Hold

        rbPlayer1.velocity += new Vector2(x, jumpHold) * speed;
        // A grounded player's horizontal velocity was cleared above, so walking sets the speed
        // rather than stacking it; with speed 10 and jump 2 a jump adds 20 upward in one frame.
        rbPlayer2.velocity += new Vector2(x2, jump2Hold) * speed;

        // OffSwitch turns the magnet on or off.
        if (Input.GetButtonDown("OffSwitch")) {
            magnet.ToggleMagnet();
        }
    }

    //We check to see if the player is grounded by sending out a raycast from the bottom of its collider and seeing if it hits the ground layer. 

    public bool isGrounded(Collider2D col) {
        // The ray starts 0.1 above the collider's bottom and is lengthened by the same 0.1, so it
        // reaches isGroundedRayLength below the feet without first hitting the player's own
        // collider.
        Vector3 position = col.transform.position;
        position.y = col.bounds.min.y + 0.1f;
        float length = isGroundedRayLength + 0.1f;

        Debug.DrawRay(position, Vector3.down * length);
        return Physics2D.Raycast(position, Vector3.down, length, layerMaskForGrounded.value);
    }
}
