/*
 * Draws the player and the tracked targets on a UI map. As a minimap it scrolls around the player
 * every 0.1 s; as a full map it refreshes once when opened. World x and z, shifted by the offsets,
 * are scaled by sizeScale into map units. One marker image is kept per entry in GameMaster's
 * target list, matched by index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game3{
public class Map : MonoBehaviour {
    
    float timer;
    float delay = .1f;
    public bool miniMap;

    int mapSize = 640;
    int worldSize = 600;

    public float xOffset;
    public float zOffset;

    float sizeScale;
    public float addScale;

    Player player;
    GameMaster gameMaster;

	public Image mapImage;
	public Image playerImage;
	public Image targetImagePrefab;
	public Transform targetsTransform;

	List<Image> targetsImages = new List<Image>();

	void Start () {
	    player = GameMaster.Instance.player;
        gameMaster = GameMaster.Instance; 

        // 640 over 600 is about 1.067 map units per world unit, plus addScale; a point 300 units
        // along x lands about 320 units across.
        sizeScale = (float)mapSize/(float)worldSize;
        sizeScale += addScale;
	}

	void Update () {

        if (miniMap){
            timer -= Time.deltaTime;
            if (timer <= 0){
                MapUpdate();
                timer = delay;
            }
        }
	}

    void MapUpdate (){

        // UI rotation about Z turns the opposite way to world yaw, so the heading is negated.
        playerImage.transform.localEulerAngles = new Vector3(0, 0, -player.transform.rotation.eulerAngles.y);

        if (miniMap){
            // The minimap moves the map image against the player, so the player icon stays in
            // place; the full map moves the icon instead.
            mapImage.rectTransform.localPosition = new Vector3((-player.transform.position.x - xOffset)*sizeScale, (-player.transform.position.z - zOffset)*sizeScale, 0);
        } else {
            playerImage.rectTransform.localPosition = new Vector3((player.transform.position.x + xOffset)*sizeScale, (player.transform.position.z + zOffset)*sizeScale, 0);
        }

        if (gameMaster.targets.Count != targetsImages.Count){
            TargetImagesCount();
        }

        for (int i = 0; i < gameMaster.targets.Count; i++) {

            MapTarget mt = gameMaster.targets[i];

            // A destroyed target compares equal to null, so its marker keeps its last position.
            if (mt != null){
                Vector3 pos = Vector3.zero;

                if (miniMap){      
                    // Minimap targets are placed relative to the player; full-map targets go by
                    // absolute position.
                    pos = new Vector3((mt.transform.position.x - player.transform.position.x)*sizeScale, (mt.transform.position.z - player.transform.position.z)*sizeScale, 0);
                } else {
                    pos = new Vector3((mt.transform.position.x + xOffset)*sizeScale, (mt.transform.position.z + zOffset)*sizeScale, 0);
                }

                targetsImages[i].transform.localPosition = pos;
                targetsImages[i].sprite = mt.sprite;
            }
        }
    }

    /// <summary>
    /// Adds prefab copies, or destroys images from the front, until the counts match. Sprites and
    /// positions are reassigned on every update, so which image serves which target does not
    /// matter.
    /// </summary>
    void TargetImagesCount(){
        if (gameMaster.targets.Count > targetsImages.Count){
            int c = gameMaster.targets.Count - targetsImages.Count;
            for (int i = 0; i < c; i++) {
                Image obj = Instantiate (targetImagePrefab, targetsTransform);
                targetsImages.Add(obj);
            }
        } else {
            int c = targetsImages.Count - gameMaster.targets.Count;
            for (int i = 0; i < c; i++) {
                Destroy(targetsImages[0].gameObject);
                targetsImages.RemoveAt(0);
            }
        }
    }

    public void OpenMap(){
        MapUpdate();
    }
}
}
