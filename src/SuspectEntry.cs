/*
 * Dossier item for one suspect. Each flag marks one field as revealed; dialogue paragraph rows set
 * the flags and GetSuspectInfo reads them. All start false, so a new suspect shows no text fields.
 */
using System;
using UnityEngine;

[Serializable]
public class SuspectEntry : Entry
{
    public bool IsName;
    public bool IsAge;
    public bool IsOccupation;
    public bool IsLikePizza;
    public bool IsDislikePizza;
    public bool IsAllergy;
    public bool IsHobbies;
    public bool IsCharacteristic;
    public bool IsTestimony;

    public SuspectEntry(int position, string id) : base(position, id)
    {
        IsName = false;
        IsAge = false;
        IsOccupation = false;
        IsLikePizza = false;
        IsDislikePizza = false;
        IsAllergy = false;
        IsHobbies = false;
        IsCharacteristic = false;
        IsTestimony = false;
    }
}
