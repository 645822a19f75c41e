/*
 * Moves a shot horizontally for a fixed lifetime after a fire notification. Awake chooses the
 * player or grump notification by the object's tag. OnShot resets the timer, places the shot and
 * activates it. FixedUpdate then pushes it at shotSpeed times shotDirection and reports elapsed
 * time to the shot bar, until TTL is reached and the shot hides itself.
 */
using UnityEngine;

public class Shot : MonoBehaviour {

    public Rigidbody2D mainRigidBody;
    /// <summary>
    /// Starts above TTL, so FixedUpdate does nothing until the first OnShot sets it to zero.
    /// </summary>
    private float timer = 5;
    private float TTL = 1;
    public float shotSpeed = 5;
    public float shotDirection = 1;
    public bool simulateShot = false;
    private bool shotSimulation = false;
 
    private void Awake()
    {
        if (this.tag == "Shot")
        {
            Observer.shotHandler += OnShot;
        } else if(this.tag == "GrumpShot")
        {
            Observer.grumpShotHandler += OnShot;
        }
    }
    void OnShot(Vector3 firePosition)
    {
        this.timer = 0;
        this.mainRigidBody.velocity = Vector3.zero;
        transform.position = firePosition;
        gameObject.SetActive(true);
    }
    void Update()
    {
        // Ticking simulateShot in the Inspector fires a test shot at (3, -1, 0), and the flag
        // snaps back to shotSimulation's value.
        if(this.simulateShot != this.shotSimulation)
        {
            this.simulateShot = this.shotSimulation;
            OnShot(new Vector3(3, -1, 0));
        }
        
    }
	void FixedUpdate () {
        if(this.timer < this.TTL) {
            this.mainRigidBody.velocity = new Vector3(this.shotSpeed*shotDirection, 0, 0);
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep; with 0.02 steps, TTL
            // 1 is reached after about 50 steps.
            this.timer += Time.deltaTime;
            Observer.OnShotBar(this.timer);
            if(this.timer >= this.TTL) {
                gameObject.SetActive(false);
                this.mainRigidBody.velocity = Vector3.zero;
            }
       }
	}
}
