/*
 * ShowAd plays the "video" ad on a 1-in-4 roll once more than 70 seconds have counted up, then
 * restarts the count.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Ads : MonoBehaviour {
    public float timer = 0;
    void Update() {
        timer += Time.deltaTime;
    }
    public void ShowAd(){
        if (Random.Range(0,4) == 1 && timer > 70f ){
            timer = 0;
            if (Advertisement.IsReady("video")){
                Advertisement.Show("video");
            }
        }
    }
}
