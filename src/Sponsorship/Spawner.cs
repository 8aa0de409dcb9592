using UnityEngine;
//Checks within a spawn area not just at a point, can use it for crates as well as for any other objects
public class Spawner : MonoBehaviour
{
    [SerializeField] GameObject objectToSpawn;
    [SerializeField] float spawnRate;
    float lastSpawnTime;
    [SerializeField] SpriteRenderer spawnArea;
    [SerializeField] BoolSO enable;

    Vector2 minPoint;
    Vector2 maxPoint;
    void Start()
    {
        DefineSpawnPoints();
    }
    void Update()
    {
        // lastSpawnTime starts at 0, so the first spawn comes once Time.time reaches spawnRate.
        // Time keeps counting while disabled, so a spawn can happen as soon as the object is
        // re-enabled.
        if (Time.time >= lastSpawnTime + spawnRate && enable.value)
        {
            Instantiate(objectToSpawn, new Vector2(Random.Range(minPoint.x, maxPoint.x), Random.Range(minPoint.y, maxPoint.y)), Quaternion.identity);
            lastSpawnTime = Time.time;
        }
    }

    void DefineSpawnPoints()
    {
        // Bounds are read once at Start, so moving or resizing spawnArea later does not change the
        // region.
        float xMin = spawnArea.bounds.center.x - spawnArea.bounds.extents.x;
        float xMax = spawnArea.bounds.center.x + spawnArea.bounds.extents.x;

        float yMin = spawnArea.bounds.center.y - spawnArea.bounds.extents.y;
        float yMax = spawnArea.bounds.center.y + spawnArea.bounds.extents.y;

        minPoint = new Vector2(xMin, yMin);
        maxPoint = new Vector2(xMax, yMax);
    }
}
