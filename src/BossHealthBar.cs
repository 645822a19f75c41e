/*
 * Shows a boss health slider that appears full when the fight starts, follows the remaining health
 * from each damage event and is hidden at cleanup.
 */
using UnityEngine;

public class BossHealthBar : MonoBehaviour 
{
    public UnityEngine.UI.Slider mSlider;
	void Awake () 
    {
        Observer.bossReadyHandler   += OnBossReady;
        Observer.bossDamageHandler  += OnBossDamage;
        Observer.bossCleanupHandler += OnBossCleanup;
	}

    void OnBossCleanup()
    {
        mSlider.gameObject.SetActive(false);    
    }

    void OnBossReady()
    {
        // Fixed at 3, which matches BossHandler's default baseHealth.
        mSlider.value = 3;
        mSlider.gameObject.SetActive(true);
    }
    void OnBossDamage(int health)
    {
        mSlider.value = health;
    }
}
