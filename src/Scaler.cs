/*
 * Rescales its object on each unpaused frame to 0.5 times the main camera's orthographic size
 * divided by GlobalVariables.minSize. For example, a camera size twice minSize gives a scale of 1.
 */
using UnityEngine;

public class Scaler : MonoBehaviour
{
    private float minSize = 0.5f;


	void Update ()
    {
	    if(GlobalVariables.paused) { return; }
        float multiplier = Camera.main.orthographicSize/GlobalVariables.minSize;
        float constantSize = multiplier * minSize;
        transform.localScale = new Vector3(constantSize, constantSize, constantSize);
	}
}
