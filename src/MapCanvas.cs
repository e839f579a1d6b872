/*
 * Opens and closes the full-map canvas. Opening hides the game canvas through CanvasMaster.Close,
 * refreshes the map and starts the tweens. Closing stops the tweens and calls CanvasMaster.Open,
 * pairing the pause calls.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game3{
public class MapCanvas : MonoBehaviour {

    Canvas canvas;
    public Map map;
    public CanvasMaster canvasMaster;
    public TweenObject[] tweens;

    void Start () {
        canvas = GetComponent<Canvas>();
    }
    
    public void OpenCanvas(){
        canvasMaster.Close();
        canvas.enabled = true;
        map.OpenMap();
        for (int i = 0; i < tweens.Length; i++) {
            tweens[i].Tween();
        }
    }

    public void CloseCanvas(){
        for (int i = 0; i < tweens.Length; i++) {
            tweens[i].StopTween();
        }
        canvas.enabled = false;
        canvasMaster.Open();
    }
}
}
