/*
 * Turns a trigger contact with a Shot-tagged object into one boss hit, deactivating the shot.
 */
using UnityEngine;

public class BossHitbox : MonoBehaviour 
{
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Shot")
        {
            other.gameObject.SetActive(false);
            Observer.OnBossHit();
        }
    }
}
