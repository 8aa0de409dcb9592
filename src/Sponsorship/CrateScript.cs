using System.Collections.Generic;
using UnityEngine;

public class CrateScript : ItemContainer<GameObject>
{
    public Weapon WeaponInside
    {
        get; private set;
    }

    protected override void Start()
    {
        //setup the needed data for the crate
        base.Start();

        
        //weapon data will change depending on the type of weapon
        WeaponInside = RandomItem.GetComponent<Weapon>();

        // Registered at Start and removed on pickup and again on disable. A second Remove on a
        // List is a no-op.
        gameData.CrateList.Add(this);
    }

    protected override void GiveItem(Collider2D collector)
    {
        // A fresh instance is given, so the prefab stored in the list is never changed.
        GameObject weapon = Instantiate(RandomItem);
        weapon.GetComponent<Weapon>().PickWeapon(collector);
        gameData.CrateList.Remove(this);
    }

    protected override void Setup()
    {
        itemRenderer.sprite = RandomItem.GetComponent<SpriteRenderer>().sprite;
    }

    private void OnDisable()
    {
        gameData.CrateList.Remove(this);
    }
}
