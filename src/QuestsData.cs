/*
 * Serializable pair of quest and quest-item lists, saved and restored together as one JSON string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game3
{
    [System.Serializable]
    public class QuestsData
    {
        public List<Quest> quests = new List<Quest>();
        public List<QuestItem> items = new List<QuestItem>();
    }
}
