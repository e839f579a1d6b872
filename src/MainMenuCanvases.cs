/*
 * Runs the main menu. A one-second splash leads to the menu and its tweens; from there come a
 * one-time character pick, a rating screen that opens one of two links, and an asynchronous load
 * of the game scene with a progress bar. The PlayerPrefs key "pick" holds the choice, so the pick
 * screen appears only until a nonzero value is stored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Game3{
public class MainMenuCanvases : MonoBehaviour {

    [Header("Canvases")]
    public Canvas preLoadingCanvas;
    public Canvas menuCanvas;
    public TweenObject[] menuTweens;
    public Canvas pickCanvas;
    public TweenObject[] pickTweens;
    public Canvas loadingCanvas;
    public Canvas rateCanvas;
    public TweenObject[] rateTweens;

    [Space(10)]
    [Header("Loading")]
    public Image fillImage;

    [Space(10)]
    [Header("Rate URL's")]
    public string highRate;
    public string lowRate;

    int picked;

    string pickString = "pick";

    void Start(){
        Application.targetFrameRate = 60;
        // A time scale of 1 lets scaled-time tweens and waits run here, whatever the previous
        // scene left.
        Time.timeScale = 1;
        menuCanvas.enabled = true;
        pickCanvas.enabled = false;
        loadingCanvas.enabled = false;
        for (int i = 0; i < menuTweens.Length; i++) {
            menuTweens[i].Tween();
        }
        StartCoroutine(PreLoading());
    }

    IEnumerator PreLoading(){
        preLoadingCanvas.enabled = true;

        // A realtime wait, so the splash lasts one second whatever the time scale.
        yield return new WaitForSecondsRealtime(1f);

        preLoadingCanvas.enabled = false;
        // The other canvases' objects are only activated here; pick and loading stay hidden
        // through the enabled flags set in Start.
        pickCanvas.gameObject.SetActive(true);
        loadingCanvas.gameObject.SetActive(true);
        rateCanvas.gameObject.SetActive(true);
        menuCanvas.enabled = true;
    }

    public void PlayButton(){
        menuCanvas.enabled = false;
        bool b = true;
        // GetInt returns 0 for an absent key, so a first launch shows the pick screen with 1
        // preselected. Pick(0) would store 0 and bring the pick screen back.
        if (PlayerPrefs.GetInt(pickString) != 0){
            b = false;
        }
        if (b){
            pickCanvas.enabled = true;
            picked = 1;
            for (int i = 0; i < pickTweens.Length; i++) {
                pickTweens[i].Tween();
            }
        } else {
            loadingCanvas.enabled = true;
            StartCoroutine (LoadAsyncScene());
        }
    }

    public void Pick(int i){
        picked = i;
        PickPlayButton();
    }

    public void PickPlayButton(){
        PlayerPrefs.SetInt(pickString, picked);
        PlayerPrefs.Save();
        PlayButton();
    }

    IEnumerator LoadAsyncScene(){
      AsyncOperation async = SceneManager.LoadSceneAsync ("game");

      while (!async.isDone) {
        // Load progress stops at 0.9 until the scene activates, so dividing by 0.9 maps it to a
        // full bar; 0.45 gives 0.5.
        float progress = async.progress / 0.9f;
        fillImage.fillAmount = progress;
        yield return null;
      }
    }

    public void RateButton(){
        menuCanvas.enabled = false;
        rateCanvas.enabled = true;
        for (int i = 0; i < rateTweens.Length; i++) {
            rateTweens[i].Tween();
        }
    }

    public void CloseRateButton(){
        rateCanvas.enabled = false;
        menuCanvas.enabled = true;
        for (int i = 0; i < rateTweens.Length; i++) {
            rateTweens[i].StopTween();
        }

        for (int i = 0; i < menuTweens.Length; i++) {
            menuTweens[i].Tween();
        }
    }

    public void StarButton(int n){
        // One to three stars open lowRate; four or more open highRate.
        if (n < 4){
            OpenUrl(lowRate);
        } else {
            OpenUrl(highRate);
        }
        CloseRateButton();
    }

    void OpenUrl(string s){
        Application.OpenURL(s);
    }

    public void Clear(){
        PlayerPrefs.DeleteAll();
    }
}
}
