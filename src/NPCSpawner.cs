/*
 * Spawns columns of NPCs at a fixed x on a timer that shortens as the camera zooms out,
 * alternating even and odd row offsets so the rows stagger. Outside the boss phase each slot may
 * become a bonus or a grump, and a timer raises the boss-approach event; the approach and cleanup
 * events each flip the boss flag, so NPCs spawned during the fight are all neutral. Spawning stops
 * once a grump has been touched.
 */
using UnityEngine;

public class NPCSpawner : MonoBehaviour 
{
    public float lineGap;
    public float spawnPosition;
    public float spawnInterval;
    public int stadiumRadius;

    private bool even = true;
    private float spawnTime;
    private float grumpChance = 5.0f;
    private float bonusChance = 1.0f;
    private float count;
    public bool boss;
    public float bossInterval = 5.0f;
    public float bossTimer;
    private bool end = false;

	// Use this for initialization
    void Awake()
    {
        Observer.bossApproachesHandler += ToggleBoss;
        Observer.bossCleanupHandler    += ToggleBoss;
        Observer.grumpTouchedHandler   += ToggleEnd;
    }

    void ToggleEnd(NPC npc)
    {
        end = true;
    }

    void ToggleBoss()
    {
        bossTimer = 0.0f;
        boss = !boss;
    }

	void FixedUpdate ()
    {
        if (GlobalVariables.paused || end)
            return;

        spawnTime += Time.deltaTime;

        float tempRatio = Camera.main.orthographicSize / GlobalVariables.minSize;

        // Dividing by the zoom ratio keeps spacing as NPCs speed up: with spawnInterval 1 and size
        // 3 the ratio is 1.5 and a column spawns every 0.67 seconds.
        if (spawnTime >= spawnInterval/tempRatio)
        {
            if (even)
                SpawnEvenLines();
            else
                SpawnOddLines();

            even       = !even;
            spawnTime  = 0.0f;
        }
        // The approach event runs ToggleBoss at once, setting boss and clearing the timer, so it
        // is raised once per cycle; cleanup flips boss back and the next approach comes
        // bossInterval seconds later.
        if (!boss)
        {
            bossTimer += Time.deltaTime;
            if (bossTimer >= bossInterval)
                Observer.OnBossApproaches();
        }
	}

    void SpawnEvenLines()
    {
        // With stadiumRadius 3, even columns use rows -2, 0, 2 and odd columns -3, -1, 1, 3; row i
        // sits at height i * lineGap with z = i.
        for (int i = -stadiumRadius + 1; i < stadiumRadius; i += 2)
        {
            // Each slot has a 1 in 100 chance of bonus, otherwise a separate 5 in 100 chance of
            // grump, else neutral.
            if (!boss && Random.Range(0, 100) < bonusChance)
                Pool.SpawnNewNPC(NPC.NPCState.BONUS, new Vector3(spawnPosition, i * lineGap, i)).transform.SetParent(this.transform);
            else if (!boss && Random.Range(0, 100) < grumpChance)
                Pool.SpawnNewNPC(NPC.NPCState.GRUMP, new Vector3(spawnPosition, i * lineGap, i)).transform.SetParent(this.transform);
            else
                Pool.SpawnNewNPC(NPC.NPCState.NEUTRAL, new Vector3(spawnPosition, i * lineGap, i)).transform.SetParent(this.transform);        
        }
    }

    void SpawnOddLines()
    {
        for (int i = -stadiumRadius; i < stadiumRadius + 1; i += 2)
        {
            if (!boss && Random.Range(0, 100) < bonusChance)
                Pool.SpawnNewNPC(NPC.NPCState.BONUS, new Vector3(spawnPosition, i * lineGap, i)).transform.SetParent(this.transform);
            else if (!boss && Random.Range(0, 100) < grumpChance)
                Pool.SpawnNewNPC(NPC.NPCState.GRUMP, new Vector3(spawnPosition, i * lineGap, i)).transform.SetParent(this.transform);
            else
                Pool.SpawnNewNPC(NPC.NPCState.NEUTRAL, new Vector3(spawnPosition, i * lineGap, i)).transform.SetParent(this.transform);
        }
    }
}
