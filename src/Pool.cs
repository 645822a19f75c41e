/*
 * Creates NPC instances from a prefab that Awake loads from Resources, and destroys objects handed
 * back on despawn. SpawnNewNPC needs Awake to have run first, since the static prefab reference
 * stays null until then.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pool : MonoBehaviour {

    static private List<PoolableObject> availableObjects = new List<PoolableObject>();
    static GameObject NPCPrefab;
    
    void Awake()
    {
        NPCPrefab = (GameObject)Resources.Load("NPC");
    }
    static public void Despawn(PoolableObject poolable)
    {
        Destroy(poolable.gameObject);
    }

    static public NPC SpawnNewNPC(NPC.NPCState newState, Vector3 newPosition)
    {
        PoolableObject instance = Instantiate(NPCPrefab).GetComponent<PoolableObject>();
        NPC npc = instance as NPC;
        npc.Spawn(newState, newPosition);
        return (npc);
    }
}
