/*
 * Sets the Animator's integer "anim" to a random 1, 2 or 3 (the int Range excludes 4) on Start and
 * on each ChangeAnim call.
 */
using UnityEngine;

public class ButtonAnimations : MonoBehaviour
{

    public Animator animator;

    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
        animator.SetInteger("anim", Random.Range(1, 4));
    }

    public void ChangeAnim()
    {
        animator.SetInteger("anim", Random.Range(1, 4));
    }
}
