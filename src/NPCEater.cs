/*
 * Keeps the object past the left edge of the camera view each frame, level with the camera, by
 * half the view's world width plus half its own x scale plus 4 units.
 */
using UnityEngine;

public class NPCEater : MonoBehaviour 
{
    static float baseDistanceAway = 4.0f;
    Camera main;
    void Awake()
    {
        main = Camera.main;    
    }

    void Update()
    {
        Vector3 v = main.transform.position;
        // Half the world distance between the screen's bottom corners, e.g. 5.33 for a 16:9 view
        // at orthographic size 3.
        float screenSizeWorldWidth = Vector2.Distance(Camera.main.ScreenToWorldPoint(new Vector2(0, 0)), Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0))) / 2.0f;
        transform.position = new Vector3(v.x - screenSizeWorldWidth - transform.localScale.x/2 - baseDistanceAway, v.y, 0);
    }
}
