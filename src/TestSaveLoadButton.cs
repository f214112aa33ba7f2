/*
 * Debug button hooks that save the game or reset saved data.
 */
using UnityEngine;

public class TestSaveLoadButton : MonoBehaviour
{
    public void Save(){
        Game.Instance.SaveGame();
    }

    public void ResetSave(){
        Game.Instance.ResetSaves();
    }
}
