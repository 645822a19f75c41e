/*
 * While unpaused and the left mouse button is held, moves the object toward the cursor's world
 * position on the z = 0 plane.
 */
using UnityEngine;

public class InfluenceMove : MonoBehaviour 
{

    private CircleCollider2D c;
    private Vector3 screenPoint;
    private Vector3 offset;

    void Start()
    {
        c = this.GetComponent<CircleCollider2D>();

    }

    void Update()
    {
        if (GlobalVariables.paused)
            return;
        if (Input.GetMouseButton(0) && this.transform.position.x < 50)
        {
            screenPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector3 pos = new Vector3(screenPoint.x, screenPoint.y, 0);
            // Lerping by 0.5 closes half the remaining gap each frame, so how fast it catches up
            // depends on frame rate.
            this.transform.position = Vector3.Lerp(this.transform.position, pos, .5f);
        }
    }
}
