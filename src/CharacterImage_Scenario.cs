using UnityEngine;
using UnityEngine.UI;

public class CharacterImage_Scenario : MonoBehaviour {
	public Scenario_Controller sceCon;
	public Image characterImage;
	int i;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Updates only for main speaker ids below 38, though the sprite shown comes from the left
		// speaker id.
		if (sceCon.speaker_main_id < 38) {
		i = sceCon.speaker_left_id;
		// Sprites are named Chara plus the id under Resources/Texture/Character.
		characterImage.sprite = Resources.Load<Sprite> ("Texture/Character/Chara" + i);
		}
	}
}
