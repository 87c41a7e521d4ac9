 /*
  * Pushes the ring sideways by device tilt times speed and pins it to z = 0 each physics step.
  */
 using UnityEngine;
using UnityEngine.UI;

public class ringmove : MonoBehaviour {

	public float speed = 1f;

	void Start(){

	}

	void FixedUpdate()
	{
        Vector3 dir = Input.acceleration;
        GetComponent<Rigidbody>().AddForce(dir.x * speed, 0, 0);
        transform.position = new Vector3(transform.position.x, transform.position.y, 0);
    }
}
