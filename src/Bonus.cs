/*
 * Attaches a bonus visual to the NPC named by the bonus-touched event, showing it there, and each
 * physics step moves it onto that NPC or hides it when no NPC is set.
 */
using UnityEngine;

public class Bonus : MonoBehaviour 
{
    private NPC npcTracking;
	void Awake () 
    {
        Observer.bonusTouchedHandler += OnBonusTouched;
	}

    void FixedUpdate()
    {
        if (npcTracking != null)
        {
            transform.position = npcTracking.transform.position;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    
    void OnBonusTouched(NPC npc)
    {
        npcTracking = npc;
        transform.position = npcTracking.transform.position;
        gameObject.SetActive(true);
    }
}
