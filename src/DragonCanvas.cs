using UnityEngine;
using UnityEngine.UI;

namespace Game3{
/// <summary>
/// A world-space health bar that turns toward the main camera every frame.
/// </summary>
public class DragonCanvas : MonoBehaviour {

    Canvas canvas;
    public Image fillImage;
	public Text hpText;
    public Text maxHpText;

	void Start () {
        canvas = GetComponent<Canvas>();
	}

	void Update () {
        canvas.transform.LookAt(Camera.main.transform.position);
	}

    public void SetHp(int hp, int maxHp){
        maxHpText.text = "/" + maxHp;
        hpText.text = hp.ToString();
        // Float division: hp 30 of maxHp 120 gives a fill of 0.25.
        fillImage.fillAmount = (float)hp/(float)maxHp;
    }

    public void CanvasEnabled(bool b){
        canvas.enabled = b;
    }
}
}
