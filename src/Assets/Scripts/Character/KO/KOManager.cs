/*
 * Handles the knock-out and game-over events from Health. A knock-out drops the weapon, plays the
 * KO animation and starts a timed respawn that restores full HP, costs one life and clears the KO
 * flag. A game-over does the first two steps and then disables this component, which unsubscribes
 * and raises OnUnitDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KOManager : MonoBehaviour
{
    Health health;
    Animator animator;
    Combat combat;

    [SerializeField] float respawnDuration = 0.0f;
    float respawnTime;
    [SerializeField] Vector2 respawnPos = Vector2.zero;

    Coroutine respawnCo;

    public event System.Action OnUIReset;
    public event System.Action OnUnitDestroy;

    private void Awake()
    {
        health = transform.root.GetComponent<Health>();
        animator = transform.root.GetComponent<Animator>();
        combat = transform.root.GetComponent<Combat>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Subscribing here relies on Awake having already fetched health.
    /// </summary>
    private void OnEnable()
    {
        health.OnKOEvent += KnockOut;
        health.OnGOEvent += GameOver;
    }

    private void OnDisable()
    {
        health.OnKOEvent -= KnockOut;
        health.OnGOEvent -= GameOver;
        OnUnitDestroy?.Invoke();
    }

    void KnockOut()
    {
        combat.DropWeapon();
        animator.SetTrigger("KO");

        respawnTime = Time.time + respawnDuration;

        // A second knock-out before respawn restarts the wait from the new time.
        if (respawnCo != null)
        {
            StopCoroutine(respawnCo);
        }
        respawnCo = StartCoroutine(RespawnCoroutine());
    }

    void GameOver()
    {
        combat.DropWeapon();
        animator.SetTrigger("KO");
        enabled = false;
    }

    IEnumerator RespawnCoroutine()
    {
        while(Time.time < respawnTime)
        {
            yield return null;
        }

        animator.SetTrigger("Respawn");
        transform.position = respawnPos;
        // Full HP is added while KO is still true, which Health allows because it blocks only
        // negative changes; KO is cleared afterward.
        health.AddToHP(health.MaxHP);
        health.AddToLives(-1);
        health.KO = false;

        OnUIReset?.Invoke();
    }
}
