/*
 * A clue object in the scene that moves its Key and Quantity into the clue inventory, then removes
 * itself and records the key as found once nothing is left on it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Item : MonoBehaviour 
{
    [field: SerializeField] public string Key { get; private set; }
    [field: SerializeField] public int Quantity { get; private set; } = 1;
    private CluesController cluesController => GameScene.Instance.CluesController;
    private List<string> foundClues => Game.Instance.GameState.FoundClues;
    
    private void Start()
    {
        // Keys already in the game state's found list were collected before, so the object removes
        // itself instead of appearing again.
        if (foundClues.Contains(Key))
            DestroyItem();
    }

    public void TryAddToInventory()
    {
        // The returned value is what stays on the object; e.g. Quantity 3 and a result of 1 leaves
        // 1 here, while a result of 0 or less destroys it.
        int leftQuantity = cluesController.AddClue(Key, Quantity);
        if (leftQuantity <= 0)
        {
            DestroyItem();
            foundClues.Add(Key);
            return;
        }

        Quantity = leftQuantity;
    }

    private void DestroyItem()
    {
        // Turning the collider off stops further interaction until Destroy removes the object at
        // the end of the frame.
        GetComponent<Collider2D>().enabled = false;
        Destroy(gameObject);
    }
}
