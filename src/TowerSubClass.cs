/*
 * Holds the fixed data for one tower type: its identity, type, rarity, base stats, projectile pool
 * and active spell text. It has no logic of its own; TowerPlacement reads towerType and
 * TowerLoadingNewPanel reads the icon, name and rarity.
 */
using UnityEngine;
using System.Collections.Generic;

//this script holds the parameters of a tower type
//It is different than the parent class because you only have 1 of each subclass made

[System.Serializable]
public class TowerSubClass : MonoBehaviour
{
    [Header("General")]
    public string towerName; //name of the tower
    public int towerID;
    /// <summary>
    /// TowerPlacement maps 1, 2 and 3 to its melee, range and mage materials.
    /// </summary>
    public int towerType;
    public Sprite towerIcon;
    public int rarity;

    [Header("Stats")]
    public float handicap;
    public EnumSpeed enumSpeed;
    public float baseRange; //The local effective range
    public EnumRange enumRange;
    public int baseCritChance;

    [Header("Attacking")]
    public List<Projectile> projectilePool;

    [Header("Spells")]
    public Sprite activeSprite;
    public string activeTitle;
    public string activeDesc;
    public int activeCooldownTime;

    /// <summary>
    /// Unity stores enums by their integer value, so reordering these members changes what saved
    /// values mean.
    /// </summary>
    public enum EnumSpeed
    {
        VerySlow,
        Slow,
        Average,
        Fast,
        VeryFast
    }

    public enum EnumRange
    {
        VeryShort,
        Short,
        Average,
        Long,
        VeryLong
    }
}
