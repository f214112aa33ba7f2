/*
 * Holds one suspect's profile texts and portrait; the dossier page shows Sprite in a grid cell and
 * copies the texts into its description panel.
 */
using UnityEngine;

public class SuspectInfo
{
    public string Key;
    public string Name;
    public string Age;
    public string Occupation;
    public string LikePizza;
    public string DislikePizza;
    public string Allergy;
    public string Hobbies;
    public string Characteristic;
    public string Testimony;
    public Sprite Sprite;
}
