using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class RingCollisionHandler : MonoBehaviour
{
    // Rings that have had this peg's time bonus.
    HashSet<Collider> timed = new HashSet<Collider>();

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Entry and exit must stay paired: ringcount drops here and rises again in OnTriggerExit.
    /// </summary>
    void OnTriggerEnter(Collider hit)
    {
        if (hit.gameObject.tag == "ring")
        {
            hit.GetComponent<Rigidbody>().mass = 0.8f;
            GameManager.ringcount--;
            // Colour match compares the first material name of the ring and the parent peg; a ring's
            // first match on this peg adds 3 seconds.
            if (hit.GetComponent<MeshRenderer>().materials[0].name.Equals(gameObject.transform.parent.GetComponent<MeshRenderer>().materials[0].name))
            {
                if (GameManager.isvibrate) { 
                    Handheld.Vibrate();
                }
                GameManager.isanim = true;
                if (timed.Add(hit))
                    GameManager.TimeLimit += 3f;
            }
        }
    }

    void OnTriggerExit(Collider hit)
    {
        if (hit.gameObject.tag == "ring")
        {
            // Drops back from the 0.8 mass given on entry.
            hit.GetComponent<Rigidbody>().mass = 0.25f;
            GameManager.ringcount++;
        }
    }
}
