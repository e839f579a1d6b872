/*
 * Persists game state in PlayerPrefs as six JSON strings keyed by their index, plus the hour, a
 * tent flag, the string count and a saved marker. Load reads the strings back in the same order
 * and hands each to its owner's SetData, so Save must have run first.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game3
{
    public static class SaveMaster
    {
        public static void Save()
        {
            List<string> s = new List<string>();

            s.Add(JsonUtility.ToJson(GameMaster.Instance.player.GetData()));
            s.Add(JsonUtility.ToJson(BackPack.Instance.GetData()));
            s.Add(JsonUtility.ToJson(PetMaster.Instance.GetData()));
            s.Add(JsonUtility.ToJson(BuildMaster.Instance.GetData()));
            s.Add(JsonUtility.ToJson(QuestMaster.Instance.GetData()));
            s.Add(JsonUtility.ToJson(WorldMaster.Instance.GetData()));

            // Keys run from "0" to "5"; Load parses them by position, so the order of the Add
            // calls above must match the order of the FromJson calls in Load.
            for (int j = 0; j < s.Count; j++)
                PlayerPrefs.SetString(j.ToString(), s[j]);

            PlayerPrefs.SetInt("time", WorldMaster.Instance.GetHour());

            // The tent key is only ever set to 1 here; nothing in this class resets it to 0.
            if (GameMaster.Instance.haveTent)
            {
                PlayerPrefs.SetInt("tent", 1);
            }

            // Stores the string count so Load knows how many index keys to read back.
            PlayerPrefs.SetInt("jc", s.Count);
            PlayerPrefs.SetString("wasSaved", "wasSaved");
            PlayerPrefs.Save();
        }

        public static void Load()
        {
            // GetInt returns 0 for a missing key, so before any Save this count is 0 and Load
            // changes nothing.
            int i = PlayerPrefs.GetInt("jc");
            List<string> s = new List<string>();

            if (i > 0)
            {
                for (int j = 0; j < i; j++)
                {
                    s.Add(PlayerPrefs.GetString(j.ToString()));
                }

                GameMaster.Instance.player.SetData(JsonUtility.FromJson<PlayerData>(s[0]));
                BackPack.Instance.SetData(JsonUtility.FromJson<BackPackData>(s[1]));
                PetMaster.Instance.SetData(JsonUtility.FromJson<PetsData>(s[2]));
                BuildMaster.Instance.SetData(JsonUtility.FromJson<BuildData>(s[3]));
                QuestMaster.Instance.SetData(JsonUtility.FromJson<QuestsData>(s[4]));
                WorldMaster.Instance.SetData(JsonUtility.FromJson<WorldData>(s[5]));
            }
        }

        public static bool WasSaved()
        {
            // True only after Save has written the marker, and false again after DeleteAllSaves.
            return PlayerPrefs.GetString("wasSaved") == "wasSaved";
        }

        public static void DeleteAllSaves()
        {
            // Clears every PlayerPrefs key, including any not written by Save; the following Save
            // call writes the cleared state to disk.
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
        }
    }
}
