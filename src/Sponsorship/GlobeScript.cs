/*
 * Item container holding a status effect: it shows the chosen effect's sprite, applies the effect
 * to the collector's transform on pickup, and keeps itself in the game data's powerup list until
 * it is picked up or disabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobeScript : ItemContainer<StatusEffectSO>
{
    protected override void Start()
    {
        base.Start();
        gameData.PowerupList.Add(this);
    }

    protected override void GiveItem(Collider2D collector)
    {
        RandomItem.ApplyEffect(collector.transform);
        gameData.PowerupList.Remove(this);
    }

    protected override void Setup()
    {
        itemRenderer.sprite = RandomItem.Sprite;
    }

    private void OnDisable()
    {
        gameData.PowerupList.Remove(this);
    }
}
