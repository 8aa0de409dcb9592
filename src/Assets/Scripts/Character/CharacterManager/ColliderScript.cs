/*
 * Switches a character between animated and ragdoll physics. Awake sets every child collider and
 * rigidbody inactive but keeps the root collider, root body and head collider active. Pressing X
 * turns the child physics on and the root collider and animator off, so the limbs take over.
 */
using UnityEngine;

public class ColliderScript : MonoBehaviour
{
    Collider2D characterCol;
    Rigidbody2D characterRB;

    [SerializeField] Collider2D headCol = null;
    [SerializeField] Rigidbody2D headRB = null;

    Collider2D[] colliders;
    Rigidbody2D[] rb2Ds;

    Animator animator;

    private void Awake()
    {
        characterCol = transform.root.GetComponent<Collider2D>();
        characterRB = transform.root.GetComponent<Rigidbody2D>();
        colliders = GetComponentsInChildren<Collider2D>();
        rb2Ds = GetComponentsInChildren<Rigidbody2D>();
        animator = GetComponent<Animator>();

        EnablePhys(false);

        // If the root collider or body is among the children found, EnablePhys has just turned it
        // off, so these lines must come after that call.
        characterCol.enabled = true;
        characterCol.isTrigger = false;
        characterRB.isKinematic = false;

        headCol.enabled = true;

    }

    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        Detach();
    }

    public void EnablePhys(bool action)
    {
        for (int i = 0; i < colliders.Length; i++)
        {
            if(action)
            {
                // Only enabling moves colliders onto the Characters layer; disabling leaves their
                // layer as it was.
                colliders[i].gameObject.layer = LayerMask.NameToLayer("Characters");
            }
            colliders[i].enabled = action;
            colliders[i].isTrigger = !action;
        }

        for (int i = 0; i < rb2Ds.Length; i++)
        {
            rb2Ds[i].isKinematic = !action;
        }
    }

    public void Detach()
    {
        if(Input.GetKeyDown(KeyCode.X))
        {

            EnablePhys(true);

            characterCol.enabled = false;
            characterRB.isKinematic = true;

            animator.enabled = false;

            
        }
    }
}
