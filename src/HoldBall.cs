/*
 * While a collider tagged "Ball" stays inside this trigger, it is moved onto this object's
 * position each physics step, pinning it there.
 */
using UnityEngine;
using QuizCannerz;
using Quiz;


public class HoldBall : MonoBehaviour
{    
    Vector3 currentPosition; // Vector lưu trữ vị trí của Ball

    void Start()
    {

    }

    void Update()
    {
    }

    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Ball")
        {
            currentPosition = this.transform.position;
            other.transform.position = currentPosition;
        }
    }
}
