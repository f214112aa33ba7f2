/*
 * Scene-level access point that exposes the controllers assigned in the inspector through a static
 * Instance. The first instance to wake keeps the slot; later ones destroy their own object.
 */
using UnityEngine;

public class GameScene : MonoBehaviour
{
    public static GameScene Instance { get; private set; }

    [field: SerializeField] public InventoryController InventoryController { get; private set; }
    [field: SerializeField] public CluesController CluesController { get; private set; }
    [field: SerializeField] public DossierController DossierController { get; private set; }
    [field: SerializeField] public InputManager InputManager { get; private set; }
    [field: SerializeField] public DialogueController DialogueController { get; private set; }

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }
}
