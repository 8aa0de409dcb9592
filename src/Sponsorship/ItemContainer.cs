/*
 * Base for pickups that choose one random item from a serialized list on start and hand it to the
 * first HitBox trigger that touches them. Subclasses display the item in Setup and deliver it in
 * GiveItem, and PickedUp makes pickup and expiry exclusive, so each container resolves only once
 * before its root is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ItemContainer<T> : MonoBehaviour
{
    [SerializeField] protected GameDataSO gameData;
    Animator animator;
    Rigidbody2D rb2D;
    [SerializeField] protected SpriteRenderer itemRenderer;
    [SerializeField] List<T> itemList;
    public T RandomItem
    {
        get; protected set;
    }
    public bool PickedUp
    {
        get; private set;
    }

    float lifeSpan = 7f;
    float spawnTime;

    protected abstract void Setup();
    protected abstract void GiveItem(Collider2D collector);

    protected virtual void Start()
    {
        animator = transform.root.GetComponent<Animator>();
        rb2D = transform.root.GetComponent<Rigidbody2D>();
        ChooseFromList();
        PickedUp = false;
        spawnTime = Time.time;
    }
    protected virtual void Update()
    {
        animator.SetInteger("VelocityY", (int)rb2D.velocity.y);

        // Spawned at t=10, it expires at 17 and its root is gone at 22.
        if (Time.time >= (spawnTime + lifeSpan) && !PickedUp) //MISSED IT
        {
            PickedUp = true;

            animator.SetBool("Expired", true);

            Destroy(transform.root.gameObject, 5f);
        }
    }

    private void OnTriggerEnter2D(Collider2D collector)
    {
        //Check if its a hurtbox an then give it to the thing that overlaps with it
        if (collector.CompareTag("HitBox") && !PickedUp)
        {
            PickedUp = true;
            animator.SetTrigger("PickedUp");
            GiveItem(collector);
            Destroy(transform.root.gameObject, 3f);
        }
    }
    void ChooseFromList()
    {
        // With a null or empty list, RandomItem keeps its default value and Setup is not called.
        if (itemList == null)
            return;
        if (itemList.Count == 0)
        {
            return;
        }
        //Only at start choose theListElement randomly
        RandomItem = itemList[Random.Range(0, itemList.Count)]; // Inclusive - Exclusive

        Setup();
    }
}
