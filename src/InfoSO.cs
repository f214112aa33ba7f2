/*
 * Base asset for named items with an image; ID is Unity's runtime instance id.
 */
using UnityEngine;

public class InfoSO: ScriptableObject
{
    public int ID => GetInstanceID();
    [field: SerializeField]
    public string Name { get; set; }
    [field: SerializeField]
    public Sprite Image { get; set; }
}
