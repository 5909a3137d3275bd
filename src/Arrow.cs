/*
 * Drives an arrow's Animator through success and fail flags, and removes the arrow's GameObject
 * three seconds after destroyArrow is called.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
    public Animator animator;

    void Start() {
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update() {

    }

    public void arrowSuccess() {
        this.animator.SetBool("arrowSuccess", true);
    }

    public void arrowFail() {
        this.animator.SetBool("arrowFail", true);
    }

    public void destroyArrow() {
        Destroy(this.gameObject, 3f);
    }
}
