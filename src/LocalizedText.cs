/*
 * Replaces this object's Text once at start with the localized string for id, and keeps the
 * existing text when the lookup returns empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game3{
public class LocalizedText : MonoBehaviour {

	Text text;
	public string id;

	void Awake () {
		text = GetComponent<Text>();
	}

	void Start () {
        string t = LocalizationManager.Instance.GetByKey(id);
        if (t != string.Empty){
            text.text = t;
        } else {
            Debug.Log(id + " empty localization");
        }
	}
}
}
