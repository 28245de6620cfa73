using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Persistent table of the texts of one language, read from eng.json or viet.json in the
/// streaming assets.
/// </summary>
public class LocalizeManager : MonoBehaviour
{
    public static LocalizeManager instance;
    private const string MISSING_TEXT = "Localized text not found";
    private Dictionary<string, string> localizedText;
    private bool isReady = false;

    void Awake()
    {
        makeSingleton();
    }

    void makeSingleton()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Replaces the table with the file's texts; a missing file leaves it empty, so every key
    /// shows the not-found text.
    /// </summary>
    public void loadLocalizedText(string fileName)
    {
        localizedText = new Dictionary<string, string>();
        string filePath = Path.Combine(Application.streamingAssetsPath, fileName + ".json");
        if (File.Exists(filePath))
        {
            LocalizationData data = JsonUtility.FromJson<LocalizationData>(File.ReadAllText(filePath));
            foreach (LocalizationItem item in data.items)
            {
                localizedText[item.key] = item.value;
            }
        }
        else
        {
            Debug.Log("Cannot find file " + filePath);
        }
        isReady = true;
    }

    public string getLocalizedValue(string key)
    {
        string value;
        return localizedText.TryGetValue(key, out value) ? value : MISSING_TEXT;
    }

    public bool getIsReady()
    {
        return isReady;
    }
}

[Serializable]
public class LocalizationData
{
    public LocalizationItem[] items;
}

[Serializable]
public class LocalizationItem
{
    public string key;
    public string value;
}
