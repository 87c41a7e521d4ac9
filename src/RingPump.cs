/*
 * Launches rings with a pump force that charges while a button is held. powerup resets newpower to
 * power and starts charging, Update then adds 10 per second, and either push stops charging,
 * spawns a bubble at its pump and applies the current newpower.
 */
using UnityEngine;

public class RingPump : MonoBehaviour {

    public float power, radius, upwardForce, newpower;
    public Transform pump1, pump2;
    public GameObject buble;
     
    private bool ispowerup;

	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        if (ispowerup)
        {
            newpower += 10*Time.deltaTime;
        }
        
	}

    public void pushright()
    {
        ispowerup = false;
        Collider[] colliders = Physics.OverlapSphere(pump1.position, radius);
        Instantiate(buble, pump1.position, Quaternion.identity);
        foreach (Collider col in colliders)
        {
            if (col.tag == "ring")
            {
                // With power 50 charged for 1.5 s, newpower is 65 and each ring in radius gets
                // force (-6.5, 65, 0), mostly up and slightly left; pushleft mirrors the x part.
                col.GetComponent<Rigidbody>().AddForce(new Vector3(-0.1f * newpower, 1f * newpower, 0));
                col.GetComponent<Rigidbody>().AddTorque(Vector3.forward * (power/1000));
            }
        }
    }
    public void pushleft()
    {
        ispowerup = false;
        Collider[] colliders = Physics.OverlapSphere(pump2.position, radius);
        Instantiate(buble, pump2.position, Quaternion.identity);
        foreach (Collider col in colliders)
        {
            if (col.tag == "ring")
            {
                col.GetComponent<Rigidbody>().AddForce(new Vector3(0.1f * newpower, 1f * newpower, 0));
                col.GetComponent<Rigidbody>().AddTorque(-Vector3.forward * (power / 800));
            }
        }
    }
    public void powerup()
    {
        newpower = power;
        ispowerup = true;
    }
}
