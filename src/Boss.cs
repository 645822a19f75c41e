 /*
  * Moves a collider's object between two fixed heights, pausing for three seconds every five
  * seconds or when it sits at either stop height.
  */
 using UnityEngine;
using System.Collections;

public class Boss : MonoBehaviour 
{
    public BoxCollider2D bc;
    private Vector3 start_position = new Vector3(0, -3, -5);
    private Vector3 stop_pos1 = new Vector3(3, 1, -5);
    private Vector3 stop_pos2 = new Vector3(3, -1, -5);
    private Vector3 target;
    private Vector3 max = new Vector3(3, 1.35f, -5);
    private Vector3 min = new Vector3(3, -1.35f, -5);
    private float time;
    private bool stopped;
	// Use this for initialization
    //Spawn at initial pos
	void Start ()
    {
        // Start places the object at max, so the first checkBounds call sets the target to min.
        this.bc.transform.position = max;
        time = 0;
	}
	
	// Update is called once per frame
	void Update () 
    {
        float elapsedTime = Time.time;

        if ((elapsedTime - time) >= 5 ||
        this.bc.transform.position.y == stop_pos1.y || 
        this.bc.transform.position.y == stop_pos2.y)
        {
            StartCoroutine(stop());
            time = Time.time;
        }

        checkBounds();
        // Unless stopped, moves at most 0.025 units per frame toward the current target.
        if (!stopped)
            this.bc.transform.position = Vector3.MoveTowards(this.bc.transform.position, target, .025f);
	}

    IEnumerator stop()
    {
        stopped = true;
        yield return new WaitForSeconds(3.0f);
        stopped = false;
    }

    void checkBounds()
    {
        // MoveTowards lands exactly on its target once it is within one step, so these equality
        // checks flip the target at each end.
        if (this.bc.transform.position == min)
            target = max;
        if (this.bc.transform.position == max)
            target = min;
    }

    void ShootDown()
    {
        
    }

    void ShootUp()
    {

    }
}
