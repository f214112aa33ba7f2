/*
 * The game's scene, as its Unity scene would hold it, built and loaded through the engine stand-in,
 * and the player's commands on it. No game logic here: every effect comes from the scripts in src/.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ExampleScene
{
    /// <summary>
    /// Each key becomes a child of the world named "Item &lt;key&gt;" whose Item gets that key, and
    /// the pick command finds it by that key.
    /// </summary>
    private static readonly string[] clueKeysInWorld = { "receipt", "glove" };
    private static readonly string[] suspectKeys = { "chef", "courier" };
    /// <summary>
    /// Each entry names both a text child of the dossier page and the DossierUI field
    /// "selectedSuspect" + entry; for example "Age" fills selectedSuspectAge with the child named
    /// Age.
    /// </summary>
    private static readonly string[] dossierFields =
        { "Name", "Age", "Occupation", "LikePizza", "DislikePizza", "Allergy", "Hobbies", "Characteristic", "Testimony" };

    /// <summary>
    /// Each button's object and the method its onClick list calls, by the command that clicks it.
    /// </summary>
    private Dictionary<string, (GameObject button, Action onClick)> buttons;
    /// <summary>
    /// draggedCell is set by the drag command and cleared by drop, so it holds a cell only between
    /// those two commands.
    /// </summary>
    private GameObject canvas, world, evidenceBookmark, dossierBookmark, dropdownButton, draggedCell;
    /// <summary>
    /// OnCell indexes the children of these panels, so cell N is the Nth child of whichever page is
    /// active.
    /// </summary>
    private RectTransform cluesContent, dossierContent;
    private CluesUI cluesUI;
    private DossierUI dossierUI;
    private DropdownSample dropdownSample;
    private TMP_Dropdown dropdownWithoutPlaceholder, dropdownWithPlaceholder;
    /// <summary>
    /// Read only inside the save and reset lambdas, at click time, so it may be assigned after
    /// those buttons are bound.
    /// </summary>
    private TestSaveLoadButton testSaveLoadButton;

    /// <summary>
    /// Only Load and restart run Build, so Build always runs inside EngineHost.LoadScene with
    /// building on.
    /// </summary>
    private ExampleScene()
    {
    }

    /// <summary>
    /// Loads the scene and runs its first frame.
    /// </summary>
    public static ExampleScene Load()
    {
        var scene = new ExampleScene();
        // LoadScene runs Build while building is on, so every Set below wires fields before any
        // script gets Awake or OnEnable; those come after Build returns.
        EngineHost.LoadScene(scene.Build);
        // This frame gives every script its Start and first Update, so the first screen Program
        // prints already shows their effects.
        EngineHost.RunFrame();
        return scene;
    }

    private void Build()
    {
        // Build runs again on restart, so the button table and any drag in progress start empty
        // each time.
        buttons = new Dictionary<string, (GameObject, Action)>();
        draggedCell = null;
        canvas = new GameObject("Canvas", typeof(Canvas));

        var inventory = Ui<InventoryUI>("Inventory", canvas.transform);
        evidenceBookmark = Ui<BookmarkUI>("EvidenceBookmark", inventory.transform).gameObject;
        dossierBookmark = Ui<BookmarkUI>("DossierBookmark", inventory.transform).gameObject;
        Ui<TextMeshProUGUI>("Label", evidenceBookmark.transform).text = "Улики";
        Ui<TextMeshProUGUI>("Label", dossierBookmark.transform).text = "Досье";
        Bind("close", Ui<Button>("CloseButton", inventory.transform), inventory.OnClosingButtonClick);
        cluesUI = Ui<CluesUI>("Clues", inventory.transform);
        dossierUI = Ui<DossierUI>("Dossier", inventory.transform);
        Set(inventory, "uiEvidence", cluesUI);
        Set(inventory, "uiDossier", dossierUI);
        Set(inventory, "uiEvidenceBookmark", evidenceBookmark.GetComponent<BookmarkUI>());
        Set(inventory, "uiDossierBookmark", dossierBookmark.GetComponent<BookmarkUI>());

        // The templates under this inactive root are active themselves, so Instantiate's copies,
        // which keep activeSelf, are active once placed under an active panel; the templates get
        // no messages, and Screen never prints them because it walks only the canvas and the
        // world.
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var mouseFollower = Ui<UIMouseFollower>("MouseFollower", canvas.transform);
        Set(mouseFollower, "canvas", canvas.GetComponent<Canvas>());
        // The mouse follower gets its own clue cell, separate from the page template.
        Set(mouseFollower, "item", ClueCell(mouseFollower.transform));

        cluesContent = Ui<RectTransform>("Content", cluesUI.transform);
        Set(cluesUI, "contentPanel", cluesContent);
        Set(cluesUI, "cellPrefab", ClueCell(prefabs.transform));
        Set(cluesUI, "selectedClueImage", Ui<Image>("Image", cluesUI.transform));
        Set(cluesUI, "selectedClueTitle", Ui<TextMeshProUGUI>("Title", cluesUI.transform));
        Set(cluesUI, "selectedClueDesription", Ui<TextMeshProUGUI>("Description", cluesUI.transform));
        Set(cluesUI, "mouseFollower", mouseFollower);

        dossierContent = Ui<RectTransform>("Content", dossierUI.transform);
        Set(dossierUI, "contentPanel", dossierContent);
        Set(dossierUI, "cellPrefab", Cell<DossierCellUI>("DossierCell", prefabs.transform));
        Set(dossierUI, "selectedSuspectImage", Ui<Image>("Image", dossierUI.transform));
        // A name here with no matching DossierUI field makes Set throw, which stops the scene from
        // loading.
        foreach (string field in dossierFields)
            Set(dossierUI, "selectedSuspect" + field, Ui<TextMeshProUGUI>(field, dossierUI.transform));

        var dialogueUI = Ui<DialogueUI>("Dialogue", canvas.transform);
        Set(dialogueUI, "characterImage", Ui<Image>("CharacterImage", dialogueUI.transform));
        var dialoguePanel = Ui<Button>("DialoguePanel", dialogueUI.transform);
        Bind("next", dialoguePanel, dialogueUI.OnDialogueAreaClicked);
        Set(dialogueUI, "dialoguePanel", dialoguePanel.gameObject);
        Set(dialogueUI, "characterNameTextArea", Ui<TextMeshProUGUI>("Name", dialoguePanel.transform));
        Set(dialogueUI, "dialogueLineTextArea", Ui<TextMeshProUGUI>("Line", dialoguePanel.transform));
        var answers = Ui<RectTransform>("Answers", dialogueUI.transform);
        var answerButtons = new List<Button>();
        var answerTexts = new List<TextMeshProUGUI>();
        for (int i = 0; i < 3; i++)
        {
            // The lambda below captures index, a fresh variable each pass; capturing i would make
            // all three buttons call OnAnswerButtonClick(3), the value i has when the loop ends.
            int index = i;
            var answerButton = Ui<Button>("Answer" + i, answers);
            // The command keeps its space, for example "answer 1"; Run looks it up as the whole
            // command text, so "answer  1" with two spaces is unknown.
            Bind("answer " + i, answerButton, () => dialogueUI.OnAnswerButtonClick(index));
            answerButtons.Add(answerButton);
            answerTexts.Add(Ui<TextMeshProUGUI>("Text", answerButton.transform));
        }
        Set(dialogueUI, "buttonsParent", answers.gameObject);
        Set(dialogueUI, "buttons", answerButtons);
        Set(dialogueUI, "buttonsTMP", answerTexts);
        Bind("bye", Ui<Button>("CloseButton", dialogueUI.transform), dialogueUI.OnClosingButtonClick);

        // The lambda reads testSaveLoadButton when clicked, which is why binding here, before the
        // field is assigned below, still works.
        Bind("save", Ui<Button>("SaveButton", canvas.transform), () => testSaveLoadButton.Save());
        Bind("reset", Ui<Button>("ResetButton", canvas.transform), () => testSaveLoadButton.ResetSave());

        dropdownSample = Ui<DropdownSample>("DropdownSample", canvas.transform);
        dropdownWithoutPlaceholder = Ui<TMP_Dropdown>("Dropdown", dropdownSample.transform);
        dropdownWithPlaceholder = Ui<TMP_Dropdown>("DropdownWithPlaceholder", dropdownSample.transform);
        // The placeholder dropdown starts with -1, no option chosen, while the other keeps its
        // default value.
        dropdownWithPlaceholder.value = -1;
        // This button's object serves only as the dropdown command's check that the sample is on
        // screen.
        dropdownButton = Ui<Button>("Button", dropdownSample.transform).gameObject;
        Set(dropdownSample, "text", Ui<TextMeshProUGUI>("Text", dropdownSample.transform));
        Set(dropdownSample, "dropdownWithoutPlaceholder", dropdownWithoutPlaceholder);
        Set(dropdownSample, "dropdownWithPlaceholder", dropdownWithPlaceholder);

        // Every game script sits on this one object, so each GetComponent below finds exactly one
        // instance.
        var gameSceneObject = new GameObject("GameScene", typeof(GameScene), typeof(InventoryController),
            typeof(CluesController), typeof(DossierController), typeof(InputManager), typeof(DialogueController),
            typeof(TestSaveLoadButton));
        var gameScene = gameSceneObject.GetComponent<GameScene>();
        // These are property names, so Set writes their backing fields; they must come before the
        // lines below, which read the properties back and would pass null to Set otherwise.
        Set(gameScene, "InventoryController", gameSceneObject.GetComponent<InventoryController>());
        Set(gameScene, "CluesController", gameSceneObject.GetComponent<CluesController>());
        Set(gameScene, "DossierController", gameSceneObject.GetComponent<DossierController>());
        Set(gameScene, "InputManager", gameSceneObject.GetComponent<InputManager>());
        Set(gameScene, "DialogueController", gameSceneObject.GetComponent<DialogueController>());
        Set(gameScene.InventoryController, "uiInventory", inventory);
        Set(gameScene.CluesController, "uiPage", cluesUI);
        Set(gameScene.CluesController, "gridSize", 10);
        Set(gameScene.DossierController, "uiPage", dossierUI);
        Set(gameScene.DossierController, "gridSize", 10);
        Set(gameScene.DialogueController, "dialogueUI", dialogueUI);
        testSaveLoadButton = gameSceneObject.GetComponent<TestSaveLoadButton>();

        // The world is its own root, beside the canvas; FindInWorld searches only its direct
        // children, and Screen prints it after the canvas.
        world = new GameObject("World");
        foreach (string key in clueKeysInWorld)
            Set(Child("Item " + key, world.transform, typeof(Item), typeof(Collider2D)).GetComponent<Item>(), "Key", key);
        foreach (string key in suspectKeys)
            Set(Child("Character " + key, world.transform, typeof(Character)).GetComponent<Character>(), "key", key);
    }

    /// <summary>
    /// Carries out one command, runs one frame and returns the screen; or one line saying why the
    /// command can't be done.
    /// </summary>
    public string Run(string command)
    {
        // A command of only spaces leaves no words, and words[0] then throws; Program skips blank
        // lines before calling Run.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Only the second word is an argument; further words are ignored except by dropdown, which
        // reads words[2] itself.
        string argument = words.Length > 1 ? words[1] : null;
        string error = null;
        switch (words[0])
        {
            case "I":
                // The key counts as down only during the frame run at the end of this method,
                // which clears it afterwards.
                EngineHost.PressKey(KeyCode.I);
                break;
            case "evidence":
                error = Click(evidenceBookmark, PointerEventData.InputButton.Left);
                break;
            case "dossier":
                error = Click(dossierBookmark, PointerEventData.InputButton.Left);
                break;
            case "cell":
            case "rcell":
                // Click runs only when OnCell found a cell; "cell" clicks with the left button and
                // "rcell" with the right.
                error = OnCell(argument, out GameObject cell)
                    ?? Click(cell, words[0] == "cell" ? PointerEventData.InputButton.Left : PointerEventData.InputButton.Right);
                break;
            case "drag":
                // OnCell writes draggedCell even when it fails, leaving it null, so a failed drag
                // forgets an earlier one without sending it end-drag.
                error = OnCell(argument, out draggedCell);
                if (error == null)
                {
                    // The mouse is placed on the cell first, so begin-drag handlers that read
                    // Input.mousePosition see the cell's position.
                    EngineHost.SetMousePosition(draggedCell.transform.position);
                    EngineHost.SendEvent<IBeginDragHandler>(draggedCell, handler => handler.OnBeginDrag(new PointerEventData()));
                }
                break;
            case "drop":
                error = Drop(argument);
                break;
            case "pick":
                Item item = FindInWorld<Item>(component => component.Key == argument);
                if (item == null)
                    error = $"no item {argument} in the world";
                else
                    item.TryAddToInventory();
                break;
            case "talk":
                Character character = FindInWorld<Character>(component => component.Key == argument);
                if (character == null)
                    error = $"no character {argument} in the world";
                else
                    character.SpeakTo();
                break;
            case "dropdown":
                // Exactly two integers are required: "dropdown 1 0" sets the first dropdown to 1
                // and the placeholder one to 0, then clicks the sample's button; failures return
                // before any frame runs.
                if (words.Length != 3 || !int.TryParse(words[1], out int first) || !int.TryParse(words[2], out int second))
                    return "usage: dropdown A B";
                if (!dropdownButton.activeInHierarchy)
                    return "the dropdown sample is not on screen";
                dropdownWithoutPlaceholder.value = first;
                dropdownWithPlaceholder.value = second;
                dropdownSample.OnButtonClick();
                break;
            case "restart":
                // Quit also destroys objects kept by DontDestroyOnLoad and writes PlayerPrefs, so
                // the rebuilt scene behaves as a new run with saved prefs; the frame at the end of
                // Run then gives it Start.
                EngineHost.Quit();
                EngineHost.LoadScene(Build);
                break;
            default:
                // Commands bound by Bind match only here, as the whole text, after every fixed
                // command word has been tried.
                if (!buttons.TryGetValue(command, out (GameObject button, Action onClick) binding))
                    return $"unknown command: {command}";
                if (!binding.button.activeInHierarchy)
                    return $"{binding.button.name} is not on screen";
                binding.onClick();
                break;
        }
        // Each error is found before any event is sent, so a rejected command runs no frame and
        // changes nothing in the scripts.
        if (error != null)
            return error;
        EngineHost.RunFrame();
        return Screen();
    }

    private string Drop(string argument)
    {
        if (draggedCell == null)
            return "nothing is being dragged";
        // With no argument the drag ends outside any cell, and only end-drag is sent.
        if (argument != null)
        {
            string error = OnCell(argument, out GameObject target);
            // A bad target keeps draggedCell, so another drop can still be tried.
            if (error != null)
                return error;
            EngineHost.SetMousePosition(target.transform.position);
            // The target's OnDrop runs before the dragged cell's OnEndDrag, with the mouse over
            // the target.
            EngineHost.SendEvent<IDropHandler>(target, handler => handler.OnDrop(new PointerEventData()));
        }
        EngineHost.SendEvent<IEndDragHandler>(draggedCell, handler => handler.OnEndDrag(new PointerEventData()));
        draggedCell = null;
        return null;
    }

    /// <summary>
    /// Cell N of the inventory page on screen.
    /// </summary>
    private string OnCell(string argument, out GameObject cell)
    {
        cell = null;
        // The clues page wins when both pages are active; with neither active there is no page to
        // index.
        Transform content = cluesUI.gameObject.activeInHierarchy ? cluesContent
            : dossierUI.gameObject.activeInHierarchy ? dossierContent : null;
        if (content == null)
            return "no inventory page is on screen";
        // The index must lie in 0 to childCount - 1: on a page of 3 cells, "cell 3" or "cell x"
        // fails.
        if (!int.TryParse(argument, out int index) || index < 0 || index >= content.childCount)
            return $"no cell {argument} on this page";
        cell = content.GetChild(index).gameObject;
        return null;
    }

    private static string Click(GameObject target, PointerEventData.InputButton button)
    {
        // An inactive target gets no event, and the command is refused with its name.
        if (!target.activeInHierarchy)
            return $"{target.name} is not on screen";
        EngineHost.SendEvent<IPointerClickHandler>(target, handler => handler.OnPointerClick(new PointerEventData { button = button }));
        return null;
    }

    private T FindInWorld<T>(Func<T, bool> match) where T : Component
    {
        // The first active direct child of the world whose T component passes match wins; null
        // when none does.
        return Enumerable.Range(0, world.transform.childCount)
            .Select(index => world.transform.GetChild(index).gameObject)
            .Where(child => child.activeInHierarchy)
            .Select(child => child.GetComponent<T>())
            .FirstOrDefault(component => component != null && match(component));
    }

    /// <summary>
    /// Every active object that shows something, one a line with its path: a non-empty text, a
    /// sprite's name, an enabled cell border; and the items and characters in the world.
    /// </summary>
    public string Screen()
    {
        var lines = new List<string>();
        Print(canvas.transform, "", lines);
        Print(world.transform, "", lines);
        return string.Join("\n", lines);
    }

    private static void Print(Transform transform, string parentPath, List<string> lines)
    {
        GameObject gameObject = transform.gameObject;
        // Returning on activeSelf is enough, since an inactive object stops the recursion before
        // its children are reached.
        if (!gameObject.activeSelf)
            return;
        string path = parentPath + gameObject.name;
        Transform parent = transform.parent;
        // Siblings sharing a name get "#" plus their index among all siblings: three same-named
        // cells under Content print as that name with #0, #1 and #2.
        if (parent != null && Enumerable.Range(0, parent.childCount).Count(i => parent.GetChild(i).gameObject.name == gameObject.name) > 1)
            path += "#" + Enumerable.Range(0, parent.childCount).First(i => parent.GetChild(i) == transform);
        var text = gameObject.GetComponent<TextMeshProUGUI>();
        if (text != null && !string.IsNullOrEmpty(text.text))
            lines.Add($"{path}: {text.text.Replace("\n", "\\n")}");
        var image = gameObject.GetComponent<Image>();
        // A sprite prints its name; an enabled image named Border with no sprite prints "selected"
        // instead.
        if (image != null && image.enabled && image.sprite != null)
            lines.Add($"{path}: {image.sprite.name}");
        else if (image != null && image.enabled && gameObject.name == "Border")
            lines.Add($"{path}: selected");
        // Items and characters show no text or image, so they are listed by their path alone.
        if (gameObject.GetComponent<Item>() != null || gameObject.GetComponent<Character>() != null)
            lines.Add(path);
        for (int i = 0; i < transform.childCount; i++)
            Print(transform.GetChild(i), path + "/", lines);
    }

    private void Bind(string command, Component button, Action onClick)
    {
        // Binding a command twice keeps only the later button and action.
        buttons[command] = (button.gameObject, onClick);
    }

    private static GameObject Child(string name, Transform parent, params Type[] components)
    {
        var child = new GameObject(name, components);
        // The GameObject constructor registers the object as a root; SetParent removes it from the
        // roots and adds it under the parent.
        child.transform.SetParent(parent);
        return child;
    }

    private static T Ui<T>(string name, Transform parent) where T : Component
    {
        // Passing RectTransform makes the constructor use it as the object's transform; for
        // Ui<RectTransform> it appears twice in the list, but only one is attached, and
        // GetComponent returns that transform.
        return Child(name, parent, typeof(RectTransform), typeof(T)).GetComponent<T>();
    }

    private static T Cell<T>(string name, Transform parent) where T : CellUI
    {
        var cell = Ui<T>(name, parent);
        // image and borderImage are found on a base class, since Set walks up the types.
        Set(cell, "image", Ui<Image>("Image", cell.transform));
        Set(cell, "borderImage", Ui<Image>("Border", cell.transform));
        return cell;
    }

    private static ClueCellUI ClueCell(Transform parent)
    {
        var cell = Cell<ClueCellUI>("ClueCell", parent);
        // The quantity's text is a child of its background image, so Screen prints it under
        // Quantity/Text.
        var quantityBackground = Ui<Image>("Quantity", cell.transform);
        Set(cell, "quantityBackground", quantityBackground);
        Set(cell, "quantityText", Ui<TextMeshProUGUI>("Text", quantityBackground.transform));
        return cell;
    }

    /// <summary>
    /// Sets a serialized field, or the backing field of a [field: SerializeField] property, as
    /// Unity's scene loader does.
    /// </summary>
    private static void Set(object target, string field, object value)
    {
        // DeclaredOnly with the walk up BaseType reaches private fields declared in base classes,
        // which GetField on the derived type alone does not return; the most derived match wins.
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            // For a property "Key" the fallback name is "<Key>k__BackingField".
            FieldInfo info = type.GetField(field, flags) ?? type.GetField($"<{field}>k__BackingField", flags);
            if (info != null)
            {
                info.SetValue(target, value);
                return;
            }
        }
        // A name found on no type in the chain throws, which stops the scene from loading.
        throw new MissingFieldException(target.GetType().Name, field);
    }
}
