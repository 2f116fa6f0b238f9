using UnityEngine;

/// <summary>
/// Sits at the players' midpoint and, while on, pulls each player toward it.
/// </summary>
public class Magnetism : MonoBehaviour
{
    public GameObject player1, player2;
    private Rigidbody2D rbPlayer1, rbPlayer2;
    private SpriteRenderer sp;

    //Bool for if Magnet is on/off
    public bool isMagnetOn = true;

    //Intensity setting for m/distance intensity in Vector2 force.
    public float intensitySetting = 0.2f;


    void Start()
    {
        //Start at the midpoint
        transform.position = FindMidPoint();
        //Get the player Rigidbody to Add Force to Vector2
        rbPlayer1 = player1.GetComponent<Rigidbody2D>();
        rbPlayer2 = player2.GetComponent<Rigidbody2D>();

        // Layers 9 and 10 stop colliding with each other from this point on, for the whole game.
        Physics2D.IgnoreLayerCollision(9,10);

        sp = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        // Re-centered every frame before forces are applied, so the pull always aims at the
        // current midpoint.
        transform.position = FindMidPoint();

        if (isMagnetOn){
            rbPlayer1.AddForce(ForceToAdd(player1, FindIntensity()));
            rbPlayer2.AddForce(ForceToAdd(player2, FindIntensity()));
        }
    }

    Vector3 FindMidPoint() {
        Vector3 position1 = player1.transform.position;
        Vector3 position2 = player2.transform.position;
        Vector3 midPoint = (position1 + position2) / 2;

        // Flattening z keeps the magnet on the 2D plane whatever depth the players have.
        midPoint.z = 0; //<-------- Keep inside Render Region, do not collide Z-Axis

        return midPoint;
    }

    float FindInverseDistance(){
        // Inverse distance: players 2 apart give 0.5, times the default 0.2 setting is 0.1.
        // Coincident players divide by zero.
        return (1/Vector3.Distance(player1.transform.position, player2.transform.position));
    }

    float FindIntensity() {
        return FindInverseDistance() * intensitySetting; //Find the intensity of magnetism based on distance & settings.
    }

    public void ToggleMagnet() {
        isMagnetOn = !isMagnetOn;
        // The sprite shows only while the magnet is on.
        sp.enabled = isMagnetOn;
    } //Turn the off switch to toggle magnet between on and off. Make visible

    public Vector2 ForceToAdd(GameObject player, float intensity) {
        // Points from the player to the midpoint with length equal to intensity.
        return (transform.position - player.transform.position).normalized * intensity;
    }
}
