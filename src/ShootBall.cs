/*
 * While a collider tagged "Ball" stays in the trigger, pushes the serialized ball's Rigidbody
 * along x by this object's x position times BallSpeed.
 */
using UnityEngine;
using QuizCannerz;
using Quiz;

public class ShootBall : MonoBehaviour
{
    public float BallSpeed = 3;
    [SerializeField]
    private Transform ball;

    void Start()
    {

    }

    void Update()
    {
    }

    void OnTriggerStay(Collider collider)
    {
        if(collider.tag == "Ball")
        {            
            // For example, x = 2 with BallSpeed 3 adds force 6 each physics step; a negative x
            // pushes the other way.
            ball.GetComponent<Rigidbody>().AddForce(this.transform.position.x * BallSpeed, 0, 0);
        }
    }
}
