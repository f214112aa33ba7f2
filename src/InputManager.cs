using UnityEngine;

public class InputManager : MonoBehaviour
{
    /// <summary>
    /// Both controllers are looked up through GameScene.Instance on every access rather than
    /// cached.
    /// </summary>
    private InventoryController inventoryController => GameScene.Instance.InventoryController;
    private DialogueController dialogueController => GameScene.Instance.DialogueController;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.I) && !dialogueController.IsDialogueOpen)
        {
            if (inventoryController.IsInventoryOpen)
            {
                inventoryController.HideInventoryUI();
            }
            else
            {
                inventoryController.ShowInventoryUI();
            }
        }
    }
}
