/*
 * Runs a BrainSO asset each frame against this character's movement and combat components, and
 * gives it a string-keyed memory for facts kept between frames.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterBrain : MonoBehaviour
{
    [SerializeField] BrainSO brainData = null;
    MovementV3 movement;
    Combat combat;

    public Rigidbody2D Rb2D { get; private set; }

    Dictionary<string, object> memory;

    // Start is called before the first frame update
    void Start()
    {
        movement = GetComponent<MovementV3>();
        combat = GetComponent<Combat>();
        Rb2D = GetComponent<Rigidbody2D>();

        // Memory exists only after Start, so Memorize and Remember must not be called before it.
        memory = new Dictionary<string, object>();
    }

    // Update is called once per frame
    void Update()
    {
        if (brainData == null)
        {
            return;
        }

        brainData.FakeUpdate(this, movement, combat);
    }

    public void Memorize<T>(string key, object fact)
    {
        memory[key] = fact;
    }

    public T Remember<T>(string key)
    {
        // A missing key gives default(T); a stored value of another type makes the cast throw.
        if (!memory.TryGetValue(key, out object fact))
        {
            return default;
        }

        return (T)fact;
    }

    public void Forget<T>(string key)
    {
        if (memory.ContainsKey(key))
        {
            memory.Remove(key);
        }
    }
}
