/*
 * This platform falls after a Player touches it and then returns. Contact starts a countdown; when
 * it runs out, the constraints are lifted and the collider is disabled so the platform drops, and
 * a second countdown restores the saved position, rotation and constraints.
 */
using UnityEngine;

public class PlatformDrop : MonoBehaviour
{
    bool startDrop = false; 
    public float startTimeToFall = 1.0f, startTimeToReset = 1.0f;
    private float timeToFall, timeToReset;
    Rigidbody2D rbPlatform;
    Collider2D cPlatform;
    Vector3 startPosition;
    Quaternion startRotation;

    void OnCollisionEnter2D(Collision2D other){
        if(other.gameObject.tag == "Player"){
            startDrop = true;
        }
    }

    void Awake() {
        rbPlatform = gameObject.GetComponent<Rigidbody2D>();
        cPlatform = gameObject.GetComponent<Collider2D>();
        startPosition = transform.position;
        startRotation = transform.rotation;

        timeToFall = startTimeToFall;
    }

    void Update() {
        if (timeToFall > 0) {
            if (startDrop) {
                timeToFall -= Time.deltaTime;
            }
            if (timeToFall <= 0){
                rbPlatform.constraints = RigidbodyConstraints2D.None;
                cPlatform.enabled = false;

                // Arming the reset timer sends later frames to the other two branches: with both
                // defaults at 1 second, the platform drops about one second after contact and
                // returns about one second after that.
                timeToReset = startTimeToReset;
            }
        } else if (timeToReset <= 0) {
            Reset();
        } else {
            timeToReset -= Time.deltaTime;
        }
    }

    void Reset(){
            rbPlatform.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY;
            cPlatform.enabled = true;
            transform.position = startPosition;
            transform.rotation = startRotation;

            timeToFall = startTimeToFall;
            startDrop = false;
    }
}
