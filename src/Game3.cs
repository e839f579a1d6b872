/*
 * Wraps Unity Ads calls for plain and rewarded video, defines a component that destroys its object
 * after a delay and grants coins one second after starting, and holds the serializable backpack
 * lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

namespace Game3
{
    public static class Ads
    {
        public static void ShowAd()
        {

            if (Advertisement.IsReady("video")) Advertisement.Show("video");

        }

        /// <summary>
        /// A true result only means the rewarded video was ready and Show was called, not that the
        /// player watched it.
        /// </summary>
        public static bool RewardedAd()
        {
            bool added=false;
            if (Advertisement.IsReady("rewardedVideo"))
            {
               
                Advertisement.Show("rewardedVideo");
                added = true;
            }
            return added;
        }
    }
    public class AutoDestructionOverTime : MonoBehaviour
    {
        public float delay = 1f;
        public int stars = 5;
        private void Start()
        {
            StartCoroutine(Destruction());
            // With a delay under one second, for example 0.5, the object is destroyed first, and
            // its coin coroutine stops before granting anything.
            StartCoroutine(Stars());
        }

        IEnumerator Destruction()
        {
            yield return new WaitForSeconds(delay);
            Destroy(gameObject);
        }

        IEnumerator Stars()
        {
            yield return new WaitForSeconds(1f);
            // Adds stars, 5 by default, through the shared GameMaster instance.
            GameMaster.Instance.player.ChangeCoinsNumber(stars);
        }
    }
    [Serializable]
    public class BackPackData
    {
        // тут лежат постройки 
        public List<BackPackBlockCell> buildPack = new List<BackPackBlockCell>();
        // тут лежат предметы
        public List<BackPackItemCell> itemPack = new List<BackPackItemCell>();
        // тут лежит еда
        public List<BackPackFoodCell> foodPack = new List<BackPackFoodCell>();
    }
}
