/*
 * Scales the object with camera zoom: 0.225 at the minimum size of 2, 0.45 at the maximum of 4.
 */
using UnityEngine;

public class GradientScaler : MonoBehaviour 
{
    void Update()
    {
        float tempRatio = 0.225f * Camera.main.orthographicSize / GlobalVariables.minSize;

       transform.localScale = new Vector3(tempRatio, tempRatio, tempRatio);
    }

}
