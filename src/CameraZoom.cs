/*
 * Slowly widens the attached orthographic camera while unpaused, by 0.01 units per second, clamped
 * between the shared minimum and maximum sizes.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour 
{
    private Camera c;
    private float growth = 0.01f;
	
	void Start () 
    {
        c = this.GetComponent<Camera>();
	}
	
	void Update () 
    {
        if (GlobalVariables.paused)
            return;
        c.orthographicSize = Mathf.Clamp(c.orthographicSize + (growth*Time.deltaTime), GlobalVariables.minSize, GlobalVariables.maxSize);
	}
}
