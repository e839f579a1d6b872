/*
 * Scene-wide singleton holding the player and shared state. Start resets the time scale, then
 * either loads a save after removing the start environment or starts a new game through
 * QuestMaster, and only then initializes the player. Update refills targets with every MapTarget
 * in the scene every 0.5 s. Pause toggles the time scale between 0 and 1 and saves when pausing,
 * and the game also saves when the application is paused.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game3 {
    public class GameMaster : MonoBehaviour {
        //public
        public Player player;
        public List<MapTarget> targets;
        private float targetsUpdateTime = 0.5f;
        public GameObject startEnvironment;
        public Transform startPosition;

        public bool haveTent = false;

        //private
        private static GameMaster instance;
        private bool pause;

        private float timer;

        //properties
        public static GameMaster Instance { get { return instance; } }

        private void Awake() {
            // Only the first instance registers; any later one still runs but is not returned by
            // Instance.
            if(instance == null) instance = this;
        }

        // Start is called before the first frame update
        private void Start() {
            // Forces normal speed at start, since Pause can leave the time scale at 0.
            Time.timeScale = 1;
            if(SaveMaster.WasSaved())
            {
                Load();
            }
            else
            {
                NewGame();
            }
            player.Init();
        }

        public bool Pause() {
            if(pause) {
                Time.timeScale = 1;
                pause = false;
            } else {
                Time.timeScale = 0;
                pause = true;
                SaveMaster.Save();
            }
            return pause;
        }

        // Update is called once per frame
        private void Update() {
            timer -= Time.deltaTime;
            if(timer <= 0) FindTargets();
        }

        private void FindTargets() {
            timer = targetsUpdateTime;
            targets.Clear();
            targets.AddRange(FindObjectsOfType<MapTarget>());
        }

        //tent
        public void TentWasBuild()
        {
            haveTent = true;
        }    

        //save
        private void OnApplicationPause(bool pause)
        {
            if(pause) SaveMaster.Save();
        }

        public void Save()
        {
            SaveMaster.Save();
        }

        private void Load()
        {
            Destroy(startEnvironment);
            SaveMaster.Load();
        }

        private void NewGame()
        {
            QuestMaster.Instance.NewGame();
        }
    }
}
