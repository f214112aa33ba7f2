/*
 * Drag preview holding a ClueCellUI that follows the pointer every frame while active; Toggle
 * shows or hides it by activation.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMouseFollower : MonoBehaviour
{
    [SerializeField] private Canvas canvas;
    [SerializeField] private ClueCellUI item;

    private void Awake()
    {
        // Both references are taken from the hierarchy on wake-up, replacing any Inspector values.
        canvas = transform.root.gameObject.GetComponent<Canvas>();
        item = GetComponentInChildren<ClueCellUI>();
    }

    private void OnEnable()
    {
        // Snapping on enable avoids one frame at the last position; screen pixels match the
        // pointer on a screen-space overlay canvas.
        transform.position = Input.mousePosition;
    }

    private void Update()
    {
        transform.position = Input.mousePosition;
    }

    public void SetData(Sprite sprite, int quantity, bool isStackble)
    {
        item.SetData(sprite, quantity, isStackble);
    }

    public void SetData(Sprite sprite)
    {
        item.SetData(sprite);
    }

    public void Toggle(bool value)
    {
        gameObject.SetActive(value);
    }

}
