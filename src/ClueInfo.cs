/*
 * Display data for one clue, built afresh on each lookup by the clues controller.
 */
using UnityEngine;

public class ClueInfo
{
    public string Key;
    public string Title;
    public string Description;
    public Sprite Sprite;
}
