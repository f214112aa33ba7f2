/*
 * Asset type for a suspect, with text fields for age, occupation, personality, favourite and least
 * favourite pizza, hobbies and characteristics on top of InfoSO's name and image. The two longer
 * descriptions use multi-line inspector areas.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewSuspect", menuName = "Game/Suspect")]
public class SuspectSO : InfoSO
{
    [field: SerializeField] public string Age { get; set; }
    [field: SerializeField] public string Occupation { get; set; }
    [field: SerializeField] public string Personality { get; set; }
    [field: SerializeField] public string FavoritePizza { get; set; }
    [field: SerializeField] public string LeastFavoritePizza { get; set; }
    [field: SerializeField][field: TextArea] public string HobbiesDescription { get; set; }
    [field: SerializeField][field: TextArea] public string CharacteristicDescription { get; set; }
}
