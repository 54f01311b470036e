/*
 * Moves a coin forward each frame and turns it toward target at up to 400 degrees a second,
 * destroying it within 25 units of the target or after 3 seconds.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{

    public Transform target;
    public float speed = 10;

    void Awake()
    {
        // Overwrites the inspector speed with a whole number from 800 to 999 units per second.
        speed = Random.Range(800, 1000);
        Destroy(gameObject, 3);
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector3.forward * Time.deltaTime * speed);
        if (target != null)
        {
            var TargetPos = target.position - transform.position;
            var LookAtTargetRotation = Quaternion.LookRotation(TargetPos);
            transform.rotation = Quaternion.RotateTowards(transform.rotation, LookAtTargetRotation, 400 * Time.deltaTime);

            if (Vector3.Distance(transform.position, target.position) < 25)
            {
                Destroy(this.gameObject);
            }
        }
    }
}
