using UnityEngine;
using UnityEngine.UI;

namespace Game3{
/// <summary>
/// A world-space health bar that turns its face to the main camera every frame. UI shows on the
/// side its forward axis points away from, so forward points from the camera to the canvas.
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
        canvas.transform.LookAt(2 * canvas.transform.position - Camera.main.transform.position);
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
