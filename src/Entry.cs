/*
 * Serializable base for a grid item holding its cell position and key. The position can change
 * through Position or ChangePosition, while the key is set only in the constructor.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class Entry
{
    [SerializeField] protected int position;
    [SerializeField] protected string key;

    public int Position { get { return position; } set { position = value; } }
    public string Key { get { return key; } }

    public Entry(int position, string key)
    {
        Position = position;
        this.key = key;
    }
    public void ChangePosition(int newPos)
    {
        Position = newPos;
    }

}
