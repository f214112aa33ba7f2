/*
 * Persistent object holding the data file rows and the save state. Instance finds or creates it
 * lazily, and Awake loads both. JsonUtility skips the NonSerialized dialogue-number dictionary. So
 * it is flattened into two parallel lists before saving and rebuilt from them after loading.
 */
using System.Collections.Generic;
using UnityEngine;

public class Game : MonoBehaviour
{
    private static Game instance;
    public string[] DataFileCSV { get; private set; }

    /// <summary>
    /// DontDestroyOnLoad applies only to an object created here, not to one found in the scene.
    /// </summary>
    public static Game Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Game>();

                if (instance == null)
                {
                    GameObject gameObject = new GameObject("GameInstance");
                    Debug.Log("Инициализация GameInstance");
                    instance = gameObject.AddComponent<Game>();
                    DontDestroyOnLoad(gameObject);
                }
            }

            return instance;
        }
    }

    private string saveKey = "GameSave"; // Ключ сохранения в PlayerPrefs
    private GameState gameState;
    public GameState GameState => gameState;

    private void Awake()
    {
        LoadGame();
    }

    /// <summary>
    /// Lists are refreshed from the dictionary first, or the JSON would hold stale dialogue
    /// numbers.
    /// </summary>
    public void SaveGame()
    {
        GetListsFromDictionary();
        string json = JsonUtility.ToJson(gameState);
        PlayerPrefs.SetString(saveKey, json);
        PlayerPrefs.Save();
        Debug.Log("Игра сохранена.");
    }

    /// <summary>
    /// The data file is loaded first; an existing save replaces the state, otherwise a fresh empty
    /// state is made.
    /// </summary>
    public void LoadGame()
    {
        LoadDataFileCSV();
        if (PlayerPrefs.HasKey(saveKey))
        {
            string json = PlayerPrefs.GetString(saveKey);
            // The dictionary is not in the JSON; GetDictionaryFromLists restores it from the two
            // lists.
            gameState = JsonUtility.FromJson<GameState>(json);
            GetDictionaryFromLists();
            Debug.Log("Игра загружена.");
        }
        else
        {
            Debug.LogWarning("Сохранение не найдено, создаётся новое состояние.");
            gameState = new GameState(); // Если нет сохранения, создаём новое состояние
        }
    }

    /// <summary>
    /// Pairs keys and values by index, relying on equal list lengths as written by
    /// GetListsFromDictionary.
    /// </summary>
    private void GetDictionaryFromLists()
    {
        for (int i = 0; i < gameState.CharacterDialogueNumberKeys.Count; i++)
        {
            var key = gameState.CharacterDialogueNumberKeys[i];
            var value = gameState.CharacterDialogueNumberValues[i];
            gameState.CharacterDialogueNumber[key] = value;
        }
    }
    /// <summary>
    /// New lists each time, so they mirror the dictionary exactly at save time.
    /// </summary>
    private void GetListsFromDictionary()
    {
        gameState.CharacterDialogueNumberKeys = new List<string>();
        gameState.CharacterDialogueNumberValues = new List<int>();
        foreach (var kvp in gameState.CharacterDialogueNumber)
        {
            gameState.CharacterDialogueNumberKeys.Add(kvp.Key);
            gameState.CharacterDialogueNumberValues.Add(kvp.Value);
        }
    }

    /// <summary>
    /// Deletes every PlayerPrefs key, not only the save key; the in-memory state stays until the
    /// next LoadGame.
    /// </summary>
    public void ResetSaves()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Splits Resources/Data text on '\n' into the rows that all lookups scan and split on ';'.
    /// </summary>
    void LoadDataFileCSV()
    {
        TextAsset textAsset = Resources.Load<TextAsset>("Data");
        if (textAsset == null)
        {
            Debug.LogError("CSV файл Data.csv не найден в папке Resources.");
        }
        DataFileCSV = textAsset.text.Split('\n');
    }
}
