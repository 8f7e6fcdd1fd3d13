/*
 * Each frame maps the scenario controller's main speaker id to a name label. Id 1 hides the name
 * plate image and clears the text. Ids 2 to 19 show the idol name stored in PlayerPrefs. The
 * remaining ranges and single ids up to 52 map to fixed strings.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterName_Scenario : MonoBehaviour {
	public Scenario_Controller people;
	public Text characterName;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
		// Any id other than 1 re-enables the plate. Ids below 1 or above 52 match no branch, so
		// they keep whatever text was last set.
		if (people.speaker_main_id == 1) {
			this.gameObject.GetComponent<Image> ().enabled = false;
			characterName.text = string.Empty;
		} else {
			this.gameObject.GetComponent<Image> ().enabled = true;
		}

		if (people.speaker_main_id >= 2 && people.speaker_main_id <= 19) {
			// Falls back to a fixed default string when no idolName key has been saved.
			characterName.text = PlayerPrefs.GetString ("idolName", "羊子");
		}

		if (people.speaker_main_id >= 20 && people.speaker_main_id <= 22) {
			characterName.text = "木村 翔太";
		}

		if (people.speaker_main_id >= 23 && people.speaker_main_id <= 27) {
			characterName.text = "秋穂";
		}

		if (people.speaker_main_id >= 28 && people.speaker_main_id <= 37) {
			characterName.text = "里奈";
		}

		// From here on, each id from 38 to 52 maps to exactly one label.
		if (people.speaker_main_id == 38) {
			characterName.text = "あなた";
		}
		if (people.speaker_main_id == 39) {
			characterName.text = "モブ男";
		}
		if (people.speaker_main_id == 40) {
			characterName.text = "客1";
		}
		if (people.speaker_main_id == 41) {
			characterName.text = "客2";
		}
		if (people.speaker_main_id == 42) {
			characterName.text = "審査員";
		}
		if (people.speaker_main_id == 43) {
			characterName.text = "スタッフ";
		}
		if (people.speaker_main_id == 44) {
			characterName.text = "プロデューサー";
		}
		if (people.speaker_main_id == 45) {
			characterName.text = "アイドル1";
		}
		if (people.speaker_main_id == 46) {
			characterName.text = "アイドル2";
		}
		if (people.speaker_main_id == 47) {
			characterName.text = "木村翔太";
		}
		if (people.speaker_main_id == 48) {
			characterName.text = "メンバー1";
		}
		if (people.speaker_main_id == 49) {
			characterName.text = "メンバー2";
		}
		if (people.speaker_main_id == 50) {
			characterName.text = "メンバー3";
		}
		if (people.speaker_main_id == 51) {
			characterName.text = "司会";
		}
		if (people.speaker_main_id == 52) {
			characterName.text = "記者1";
		}
    }
}
