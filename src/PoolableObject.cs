/*
 * Serves as the base for spawnable objects: Spawn reactivates the GameObject, while Despawn
 * deactivates it and then passes it to Pool, which destroys it.
 */
using UnityEngine;

public class PoolableObject : MonoBehaviour {

    public SpriteRenderer mainSprite;
    public Animator mainAnimator;
    public Rigidbody2D mainRigidbody;

    public virtual void Spawn()
    {
        gameObject.SetActive(true);
    }
    public virtual void Despawn()
    {
        gameObject.SetActive(false);
        Pool.Despawn(this);
  }
}
