/*
 * Mirrors the left image for the right speaker. The speaking side moves to sibling index 3 at 1.05
 * scale and full colour, and the other side drops to index 2, scale 1 and 0.8 grey.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterImage_Scenario_R : MonoBehaviour {
	public Scenario_Controller sceCon;
	public Image characterImage;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// The sprite path is built from the id. For example, id 5 loads Texture/Character/Chara5
		// from Resources every frame.
		int i = sceCon.speaker_right_id;
		characterImage.sprite = Resources.Load<Sprite> ("Texture/Character/Chara" + i);

		if (sceCon.speaker_main_id == 1 &&sceCon.scenario_id != 18) {
			this.GetComponent<Image> ().color = new Color (0.8f, 0.8f, 0.8f);
		}

		if (sceCon.speaker_main_id == sceCon.speaker_right_id) {
			this.transform.SetSiblingIndex (3);
			this.GetComponent<Image> ().color = new Color (1, 1, 1);
			this.transform.localScale = new Vector3 (1.05f, 1.05f, 1.05f);
		} else {
			this.transform.localScale = new Vector3 (1, 1, 1);
			this.transform.SetSiblingIndex (2);
		}

		if (sceCon.speaker_main_id != sceCon.speaker_right_id) {
			this.GetComponent<Image> ().color = new Color (0.8f, 0.8f, 0.8f);
		}
	}
}
