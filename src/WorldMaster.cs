/*
 * Runs a game clock and saves and restores world objects from one scene component. Awake records
 * the first instance, Start calls SetTime(10, 0), and Update advances the clock by each frame's
 * time. GetData copies data from every found MemorizedObject whose active flag is set into a
 * serializable WorldData. SetData spawns the matching prefab from memorizedObjects at each stored
 * position and rotation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game3 {
	public class WorldMaster :MonoBehaviour {
		private static WorldMaster instance;

		public MemorizedObject[] memorizedObjects;

		GameTime gameTime = new GameTime();

		public static WorldMaster Instance {
			get { return instance; }
		}

		private void Awake() {
			// Later instances leave Instance pointing at the first one.
			if (instance == null) {
				instance = this;
			}
		}

		private void Start () {
			gameTime.SetTime(10, 0);
		}
		
		private void Update () {
			gameTime.Tick(Time.deltaTime);
		}

		public int GetHour() {
			return gameTime.GetHour();
		}

		public void SetHour(int h) {
			gameTime.SetTime(h, 0);
		}

		public WorldData GetData() {
			WorldData data = new WorldData();

			MemorizedObject[] objs = FindObjectsOfType<MemorizedObject>();
			for (int i = 0; i < objs.Length; ++i) {
				if (objs[i].active) {
					data.data.Add(objs[i].GetData());
				}
			}

			return data;
		}

		public void SetData(WorldData data) {
			for (int i = 0; i < data.data.Count; ++i) {
				Instantiate(GetPrefab(data.data[i].objType), data.data[i].pos, data.data[i].rot);
			}
		}

		MemorizedObject GetPrefab(MemorizedObjectType type) {
			for (int i = 0; i < memorizedObjects.Length; ++i) {
				// The first entry with a matching type wins, and with no match the method returns
				// null.
				if (memorizedObjects[i].type == type) return memorizedObjects[i];
			}
			return null;
		}
	}

	[System.Serializable]
	public class WorldData {
		public List<MemObjData> data = new List<MemObjData>();
	}
}
