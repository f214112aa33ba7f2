/*
 * Serializable clue slot in the clues grid that adds a stack count to the position and key held by
 * Entry.
 */
using System;
using UnityEngine;

[Serializable]
public class ClueEntry : Entry
{
    [SerializeField] private int quantity;
    public int Quantity { get { return quantity; } set { quantity = value; } }

    public ClueEntry(int position, int quantity, string id) : base(position, id)
    {
        this.quantity = quantity;
    }
}
