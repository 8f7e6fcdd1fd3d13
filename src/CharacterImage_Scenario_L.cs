/*
 * Each frame shows the left speaker's sprite and emphasises it when it is the main speaker:
 * sibling index 3, full colour and 1.05 scale. Otherwise it gets index 2, scale 1 and an 0.8 grey
 * tint.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterImage_Scenario_L : MonoBehaviour {
	public Scenario_Controller sceCon;
	public Image characterImage;
	int i;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		i = sceCon.speaker_left_id;
		characterImage.sprite = Resources.Load<Sprite> ("Texture/Character/Chara" + i);

		if (sceCon.speaker_main_id == 1 && sceCon.speaker_right_id > 0 &&sceCon.scenario_id != 18) {
			this.GetComponent<Image> ().color = new Color (0.8f, 0.8f, 0.8f);
		}

		if (sceCon.speaker_main_id == sceCon.speaker_left_id) {
			this.transform.SetSiblingIndex (3);
			this.GetComponent<Image> ().color = new Color (1, 1, 1);
			this.transform.localScale = new Vector3 (1.05f, 1.05f, 1.05f);
		} else {
			this.transform.localScale = new Vector3 (1, 1, 1);
			this.transform.SetSiblingIndex (2);
		}

		// This check runs after the sibling and scale step, so a non-speaking image always ends
		// the frame grey, whatever the earlier tint did.
		if (sceCon.speaker_main_id != sceCon.speaker_left_id) {
			this.GetComponent<Image> ().color = new Color (0.8f, 0.8f, 0.8f);
		}
	}
}
