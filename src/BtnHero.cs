using UnityEngine;
using UnityEngine.UI;

public class BtnHero : MonoBehaviour {

    public int idd;
    
    public Image img_hero;
    public Text txt_hero;
    public Text txt_box;
    public string Key;

	// Use this for initialization
	void Start () {
        // Key is the hero's own key, the one UI_Hero shows on the button.
        Key = Scr_GameData.In.KeyHero[idd];
    }
	
	// Update is called once per frame
	void Update () {
		// Enum.Parse throws if Key is not a KeyCode name.
		if(Input.GetKeyDown((KeyCode)System.Enum.Parse(typeof(KeyCode), Key)))
        {
            UI_Hero.In.CreHero(idd);
        }
	}
}
