/*
 * Orbits the camera around center's position, captured once in Start, and steps its distance.
 */
using UnityEngine;
using UnityEngine.UI;

public class camera : MonoBehaviour
{
    public GameObject center;

    Vector3 origPosiz;
    Vector3 point;
    bool runFlayAraound;

    int stato;
    int distance;

    void Start()
    {
        point = center.transform.position;
        origPosiz = transform.position;
    }
    void Update()
    {
        if (runFlayAraound) {
            transform.RotateAround(point, Vector3.up, 8* Time.deltaTime);
        }
    }

    /// <summary>
    /// Calls 1 and 2 move 40 units along -z and look at the point, call 3 jumps onto the point,
    /// call 4 returns to the start position and resets the count.
    /// </summary>
    public void serDistance(){
        distance++;
        if (distance > 3) {
            transform.position = origPosiz;
            transform.LookAt(point);
            distance = 0;

            return;
        }
        if (distance == 3)
        {
            transform.position = point;

            return;
        }
        transform.position += new Vector3(0, 0, -40);
        transform.LookAt(point);
    }

    public void flyStop() {
        runFlayAraound = false; 
    }
    public void flyAraound() {
        runFlayAraound = true;  
    }

    /// <summary>
    /// Toggles orbiting at 8 degrees per second.
    /// </summary>
    public void runFly() {
        
        if (stato==0)
        {
            flyAraound();
            stato = 1;
            return;
        }
        if (stato == 1) {
            flyStop();
            stato = 0;
            return;
        }
    }

    public void close() {
        Application.Quit();
    }
}
