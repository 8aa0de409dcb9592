/*
 * Sets InDanger each frame from two checks. The first is a box overlap for projectiles. If none is
 * found, the second checks whether any other character is mid-attack and in reach. Start caches
 * every HitBox-tagged object on another root, together with its root's Combat and CharacterState,
 * so objects spawned later are not watched.
 */
using System.Linq;
using UnityEngine;

public class Sense : MonoBehaviour
{
    [SerializeField] Vector2 size;
    [SerializeField] LayerMask layerMask;
    GameObject[] enemies;
    CharacterState[] enemyState;
    Combat[] enemyCombat;

    public bool InDanger { get; private set; }

    // Start is called before the first frame update
    void Start()
    {
        // Objects under this root are excluded, so a character never senses itself.
        enemies = GameObject.FindGameObjectsWithTag("HitBox").Where(e => e.transform.root != transform.root).ToArray();
        enemyState = new CharacterState[enemies.Length];
        enemyCombat = new Combat[enemies.Length];

        for (int i = 0; i < enemies.Length; i++)
        {
            enemyState[i] = enemies[i].transform.root.GetComponent<CharacterState>();
            enemyCombat[i] = enemies[i].transform.root.GetComponent<Combat>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // if UseSense returns true, skip code under.
        if (UseSense())
        {
            return;
        }
        UseSense2();
    }

    private bool UseSense()
    {
        // size is the full extent of an unrotated box centred on this transform.
        Collider2D[] colliders =Physics2D.OverlapBoxAll(transform.position, size, 0, layerMask);
        foreach (Collider2D collider in colliders)
        {
            if (collider.CompareTag("Projectile"))
            {
                return InDanger = true;
            }
        }
        return InDanger = false;
    }

    private bool UseSense2()
    {
        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemyCombat != null && enemyCombat.Length != 0 && enemyCombat[i].IsAttacking)
            {
                // In danger when within AttackRange + 0.1 horizontally, within 0.1 vertically, and
                // on the side the enemy faces. Example: enemy at x 2 with scale.x +1 and this at x
                // 3 give sign(1) = +1, a match. Mathf.Sign returns 1 for zero.
                if (Mathf.Abs(enemies[i].transform.position.x - transform.position.x) <= enemyCombat[i].AttackRange + 0.1f
                    && Mathf.Abs(enemies[i].transform.position.y - transform.position.y) < 0.1f
                    && Mathf.Sign(transform.position.x - enemies[i].transform.position.x) == Mathf.Sign(enemies[i].transform.root.localScale.x))
                {
                    return InDanger = true;
                }
            }
        }
        return InDanger = false;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(transform.position, size);
    }
}
