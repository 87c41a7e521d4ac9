using UnityEngine;
using UnityEngine.UI;

public class LevelButtonView : MonoBehaviour {

    public Sprite lockedSprite, level;
    // Use this for initialization
    void Start () {
        // The sprite is chosen once here; a later change to interactable does not update it.
        if (GetComponent<Button>().IsInteractable())
        {
            GetComponent<Image>().sprite = level;
        }
        if (!GetComponent<Button>().IsInteractable())
        {
            GetComponent<Image>().sprite = lockedSprite;
        }
    }
	
	// Update is called once per frame
	void Update () {
	}
}
