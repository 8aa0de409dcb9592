/*
 * Sends a character's attack requests either to the held weapon or to its unarmed action
 * components, and tracks attack range and whether an attack is running. The weapon reference comes
 * from outside through SetWeaponReference. While a weapon is held, Punch and Kick use its two
 * attacks and the air attacks do nothing. IsAttacking is set by the Signal methods and read by
 * UtilityAgent2 to sense incoming hits.
 */
using UnityEngine;

public class Combat : MonoBehaviour
{
    //DATA
    public float Damage { get; private set; } = 15.0f;
    public float AttackRange { get; private set; } = 1.6f;

    //ACTIONS
    Weapon weapon;
    Punch punch;
    Kick kick;
    Duck duck;
    AirDash airDash;
    Stomp stomp;
    AirPunch airPunch;
    AirKick airKick;

    //STATE
    public bool IsAttacking { get; private set; }

    void Start()
    {
        punch = GetComponent<Punch>();
        kick = GetComponent<Kick>();
        duck = GetComponent<Duck>();
        airDash = GetComponent<AirDash>();
        stomp = GetComponent<Stomp>();
        airPunch = GetComponent<AirPunch>();
        airKick = GetComponent<AirKick>();
    }
 
    //ACTION START

    public void Punch()
    {
        if(HasWeapon())
        {
            weapon.Attack1();
        }
        else
        {
            punch.Cast();
        }
    }

    public void Kick()
    {
        if (HasWeapon())
        {
            weapon.Attack2();
        }
        else
        {
            kick.Cast();
        }
    }
    public void DropWeapon()
    {
        if (HasWeapon())
        {
            weapon.DropWeapon();
        }
    }

    public void AirPunch()
    {
        if(HasWeapon())
        {
            return;
        }
        airPunch.Cast();
    }

    public void AirKick()
    {
        if (HasWeapon())
        {
            return;
        }
        airKick.Cast();
    }

    public void Duck()
    {
        duck.Cast();
    }

    public void AirDash()
    {
        airDash.Cast();
    }

    public void Stomp()
    {
        stomp.Cast();
    }

    //ACTION END

    //UTILITY

    public bool HasWeapon()
    {
        // Unity's object check also treats a destroyed weapon as none.
        if(!weapon)
        {
            return false;
        }
        return true;
    }

    public void SetWeaponReference(Weapon weapon)
    {
        this.weapon = weapon;
    }

    public void SetAttackRange(float value)
    {
        // Stored as an absolute value, so a negative input still gives a usable range; for
        // example, -2 becomes 2.
        AttackRange = Mathf.Abs(value);
    }

    public void ResetAttackRange()
    {
        // Matches the initial 1.6 set on the property.
        AttackRange = 1.6f;
    }

    //STATE MANAGEMENT

    public void SignalAttackStart()
    {
        IsAttacking = true;
    }

    public void SignalAttackEnd()
    {
        IsAttacking = false;
    }

    /// <summary>
    /// These getters use the weapon directly, so call them only when HasWeapon is true.
    /// </summary>
    public WeaponSO GetWeaponData()
    {
        return weapon.Data;
    }

    public float GetWeaponLastAttack()
    {
        return weapon.LastAttack;
    }

    public float GetWeaponCharges()
    {
        return weapon.CurrentCharges;
    }
}
