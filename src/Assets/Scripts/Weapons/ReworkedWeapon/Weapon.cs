/*
 * Base for pickup weapons, which move between a free state listed in gameData.WeaponList and a
 * held state parented to a character. A HitBox trigger from an unarmed character calls PickWeapon,
 * which hands the weapon to that character's Combat, swaps in the override animator and pins the
 * weapon at the hand. DropWeapon undoes each of these steps and records who dropped it and when,
 * so that character cannot take it back within 1 s. Each frame Update mirrors the isAttacking flag
 * into the owner's Combat and, once charges run out, sets the DestroyObject animator bool.
 */
using UnityEngine;

public abstract class Weapon : MonoBehaviour
{
    [SerializeField] protected WeaponSO baseData;
    [SerializeField] protected GameDataSO gameData;

    protected Animator animator;
    protected AudioSource audioSource;
    protected CharacterState ownerState;
    protected Animator ownerAnimator;
    protected TimedBool isAttacking = new TimedBool(false);

    private Combat ownerCombat;
    private Rigidbody2D rb2D;
    private Collider2D pickupCollider;
    private float dropTime = -1f;
    private GameObject dropper;

    public WeaponSO Data => baseData;
    public float LastAttack { get; protected set; }
    public float CurrentCharges { get; protected set; }
    protected GameObject Owner { get; private set; }

    public abstract void Attack1();
    public abstract void Attack2();

    private void Awake()
    {
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        rb2D = GetComponent<Rigidbody2D>();
        pickupCollider = GetComponent<Collider2D>();
        // Charges come from baseData here, so baseData must be assigned before Awake.
        CurrentCharges = baseData.WeaponCharges;
    }

    private void OnEnable()
    {
        // A weapon re-enabled while held stays off the free list, while OnDisable removes it
        // either way.
        if (!Owner)
        {
            gameData.WeaponList.Add(this);
        }
    }

    private void OnDisable()
    {
        gameData.WeaponList.Remove(this);
    }

    private void Update()
    {
        isAttacking.FakeUpdate(Time.time);
        // Attack start and end are signalled only when the flag differs from the owner's Combat
        // state, so each change is sent once.
        if (ownerCombat && isAttacking.Value != ownerCombat.IsAttacking)
        {
            if (isAttacking.Value)
            {
                ownerCombat.SignalAttackStart();
            }
            else
            {
                ownerCombat.SignalAttackEnd();
            }
        }

        // The bool stays set every frame once charges reach 0; the cannon starts with 3.
        if (CurrentCharges <= 0)
        {
            animator.SetBool("DestroyObject", true);
        }
    }

    private void OnTriggerEnter2D(Collider2D collector)
    {
        //A free weapon is picked by the first unarmed character that touches it, not again at once by the one that dropped it
        if (Owner || (Time.time < dropTime + 1f && collector.transform.root.gameObject == dropper) || collector.gameObject.layer != LayerMask.NameToLayer("Characters") || !collector.CompareTag("HitBox")
            || collector.transform.root.GetComponent<Combat>().HasWeapon())
        {
            return;
        }

        PickWeapon(collector);
    }

    public void PickWeapon(Collider2D collector)
    {
        Transform character = collector.transform.root;
        ownerCombat = character.GetComponent<Combat>();
        // The character's Combat.DropWeapon runs before this weapon becomes its reference, since
        // PickWeapon is public and can be called on an armed character.
        ownerCombat.DropWeapon();
        ownerCombat.SetWeaponReference(this);
        ownerCombat.SetAttackRange(baseData.WeaponRange);
        ownerState = character.GetComponent<CharacterState>();
        ownerAnimator = character.GetComponent<Animator>();
        ownerAnimator.runtimeAnimatorController = baseData.OverrideAnimator;
        Owner = character.gameObject;
        gameData.WeaponList.Remove(this);

        // Kinematic with zero velocity and the pickup box off, the held weapon neither falls nor
        // triggers pickups; it is then pinned at HandPos and HandRot under the character root.
        rb2D.isKinematic = true;
        rb2D.velocity = Vector2.zero;
        pickupCollider.enabled = false;
        transform.parent = character;
        transform.localPosition = baseData.HandPos;
        transform.localEulerAngles = baseData.HandRot;
    }

    public void DropWeapon()
    {
        // Only valid while held, since it uses ownerCombat and ownerAnimator; SignalAttackEnd
        // ensures the owner is not left mid-attack.
        ownerCombat.SetWeaponReference(null);
        ownerCombat.ResetAttackRange();
        ownerCombat.SignalAttackEnd();
        ownerAnimator.runtimeAnimatorController = baseData.DefaultAnimator;
        ownerCombat = null;
        ownerState = null;
        ownerAnimator = null;
        // dropper and dropTime feed the 1 s re-pickup guard in OnTriggerEnter2D.
        dropper = Owner;
        Owner = null;
        gameData.WeaponList.Add(this);

        transform.parent = null;
        rb2D.isKinematic = false;
        pickupCollider.enabled = true;
        dropTime = Time.time;
    }

    private void DestroyWeapon()
    {
        // Dropping first clears the owner's weapon reference and restores its animator before the
        // object goes.
        if (Owner)
        {
            DropWeapon();
        }
        Destroy(gameObject);
    }
}
