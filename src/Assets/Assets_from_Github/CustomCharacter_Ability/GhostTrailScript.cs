/*
 * Leaves afterimages behind a moving body. Each frame, Update checks whether spawnRate seconds
 * have passed since the last ghost and whether the Rigidbody2D is moving. If both hold,
 * GenerateGhost copies the root's current sprite and scale onto a prefab instance, and Destroy
 * removes that copy after ghostLifeSpan.
 */
using UnityEngine;

public class GhostTrailScript : MonoBehaviour
{
    [SerializeField] private GameObject prefab;
    [SerializeField] private float spawnRate;
    [SerializeField] private float ghostLifeSpan;

    private float lastSpawnTime;
    private Rigidbody2D rb2D;

    // Start is called before the first frame update
    void Start()
    {
        rb2D = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time >= lastSpawnTime + spawnRate) {

            if (!Mathf.Approximately(rb2D.velocity.x, 0) || !Mathf.Approximately(rb2D.velocity.y, 0)) {
                // The timer resets only when a ghost spawns, so a body that stood still for a
                // while spawns a ghost on its first moving frame.
                lastSpawnTime = Time.time;
                GenerateGhost();
            }
        }
    }

    private void GenerateGhost()
    {
        GameObject ghost = Instantiate(prefab, transform.position + new Vector3(0, 0, 1), transform.rotation);
        ghost.GetComponent<SpriteRenderer>().sprite = transform.root.GetComponent<SpriteRenderer>().sprite;
        ghost.transform.localScale = transform.root.localScale;
        Destroy(ghost, ghostLifeSpan);
    }
}
