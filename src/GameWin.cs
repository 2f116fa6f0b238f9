/*
 * When a collider tagged Ball enters this trigger, didWin is set, and every later Update loads the
 * GameWin scene.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class GameWin : MonoBehaviour
{
    Collider2D cGoal;
    public bool didWin = false;
    
    void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.tag == "Ball") {
            didWin = true;
        }
    }

    void Start()
    {
        cGoal = GetComponent<Collider2D>();
    }
    
    void Update()
    {
        if (didWin) {
            SceneManager.LoadScene("GameWin");
        }
    }
}
