/*
 * Loads a key-to-text table for the chosen language from a JSON file in streaming assets and
 * answers lookups from it, living across scenes as a singleton. Awake picks the language: the name
 * saved in PlayerPrefs when one is present, otherwise Russian on Russian systems and English
 * everywhere else. Loading runs as a coroutine, so done reads false until the table is filled and
 * callers can poll IsDone. Language maps each enum value to its file path and to the name stored
 * in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using System.Linq;

namespace Game3{
public class LocalizationManager : MonoBehaviour {

    static LocalizationManager instance;
    public static LocalizationManager Instance { get{return instance;}}

    Dictionary<string, string> localizedText;
    public Language Languages;
    /// <summary>
    /// Starts true, so IsDone reads true before any load; each load sets it false until its table
    /// is complete.
    /// </summary>
    bool done = true;

    void Awake(){
        if (instance == null){
            instance = this;
        } else if (instance != this){
            // A second manager destroys its own object, so the first keeps answering lookups.
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);

        // An absent key reads as an empty string, which marks the first launch.
        if (PlayerPrefs.GetString("language") == string.Empty){
            if (Application.systemLanguage == SystemLanguage.Russian){
                InitializeLocalization(enumLang.Russian);
            } else {
                InitializeLocalization(enumLang.English);
            }
        } else {
            InitializeLocalization(Languages.GetLangByName(PlayerPrefs.GetString("language")));
        }
    }

    void LoadLocalizedText(string fileName){
        done = false;
        localizedText = new Dictionary<string, string>();
        string filePath = Path.Combine(Application.streamingAssetsPath, fileName);

        if(File.Exists(filePath))
        {
            string dataAsJson  = File.ReadAllText(filePath);
            LocalizationData loadedData = JsonUtility.FromJson<LocalizationData>(dataAsJson);

            for (int i = 0; i < loadedData.items.Length; i++) {
                localizedText.Add(loadedData.items[i].key, loadedData.items[i].value);
            }

            Debug.Log("Data loaded, dictionary contains: " + localizedText.Count + " entries");
        } else {
            Debug.LogError("Cannot find file!");
        }
        done = true;
    }

    IEnumerator LoadLocalizedTextOnAndroid(string fileName){
        done = false;
        localizedText = new Dictionary<string, string>();
        string filePath = Path.Combine(Application.streamingAssetsPath + "/", fileName);
        string dataAsJson;

        // Streaming-asset paths that are URLs, as inside an Android package, cannot be read
        // through File, so they go through UnityWebRequest; plain paths are read directly.
        if (filePath.Contains("://") || filePath.Contains(":///")){
          Debug.Log("UNITY:" + System.Environment.NewLine + filePath);
          UnityWebRequest www = UnityWebRequest.Get(filePath);
          yield return www.Send();

          dataAsJson = www.downloadHandler.text;
          www.Dispose();
        } else {
            dataAsJson  = File.ReadAllText(filePath);
        }

        // Add throws on a repeated key, which ends the coroutine with the table only partly filled
        // and done still false.
        LocalizationData loadedData = JsonUtility.FromJson<LocalizationData>(dataAsJson);
        for (int i = 0; i < loadedData.items.Length; i++) {
            localizedText.Add(loadedData.items[i].key, loadedData.items[i].value);
            Debug.Log("KEYS:" + loadedData.items[i].key);
        }

        done = true;
    }

    void InitializeLocalization(enumLang lang){
        string fileName = Languages.GetPath(lang);
        // Started by name, so StopCoroutine can target it by the same string: a load still
        // waiting for its request stops before the new one starts on a new table.
        StopCoroutine("LoadLocalizedTextOnAndroid");
        StartCoroutine("LoadLocalizedTextOnAndroid", fileName);
        // The save name is stored at once, before the load finishes, so GetCurrentLang already
        // reports the new language during loading.
        PlayerPrefs.SetString("language", Languages.GetSaveName(lang));
    }

    public void ChangeLanguage(enumLang lang){
        InitializeLocalization(lang);
    }

    public bool IsDone(){
        return done;
    }

    /// <summary>
    /// A missing key logs an error and returns an empty string, which LocalizedText treats as
    /// having no translation.
    /// </summary>
    public string GetByKey(string key){
        if (localizedText.ContainsKey(key)){
            return localizedText[key];
        } else {
            Debug.LogError(key + " there is no key!");
            return string.Empty;
        }
    }

    public enumLang GetCurrentLang(){
        return Languages.GetLangByName(PlayerPrefs.GetString("language"));
    }
}

[System.Serializable]
public class LocalizationData{
    public LocalizationItem[] items;
}

[System.Serializable]
public class LocalizationItem{
    public string key; 
    public string value; 
}

[System.Serializable]
public class Language{

    [System.Serializable]
    public class LangCell{
        public enumLang lang;
        public string path;
        public string saveName;
    }

    public List<LangCell> languages;

    /// <summary>
    /// Searches the list in order. With no match it logs and returns an empty string, which
    /// InitializeLocalization then uses as the file name.
    /// </summary>
    public string GetPath(enumLang l){
        for (int i = 0; i < languages.Count; i++) {
            if (l == languages[i].lang){
                return languages[i].path;
            }  
        }
        Debug.LogError("PATH NOT FOUND");
        return string.Empty;
    }

    /// <summary>
    /// The first entry with a matching saveName wins; an unknown name falls back to English.
    /// </summary>
    public enumLang GetLangByName(string s){
        for (int i = 0; i < languages.Count; i++) {
            if (s == languages[i].saveName){
                return languages[i].lang;
            }  
        }
        Debug.LogError("SAVE NAME NOT FOUND");
        return enumLang.English;
    }

    public string GetSaveName(enumLang l){
        for (int i = 0; i < languages.Count; i++) {
            if (l == languages[i].lang){
                return languages[i].saveName;
            }  
        }
        Debug.LogError("SAVE NAME NOT FOUND");
        return string.Empty;
    }

}
}
