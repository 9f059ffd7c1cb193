/*
 * Enemy components for World; a pool reset hides the enemy and zeroes its sorting order.
 */
using UnityEngine;

public class EnemyAspect : MonoBehaviour, IResetable
{
    public Rigidbody2D rigidbody;
    public SpriteRenderer renderer;

    void IResetable.Reset()
    {
        gameObject.SetActive(false);
        renderer.sortingOrder = 0;
    }
}
