/*
 * Sets the name label every frame from people.people_id: id 38 gets a fixed string, and ids 2
 * through 19 get the saved idolName, with a fixed fallback.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterName : MonoBehaviour {
	public Talk_Controller_Designation people;
	public Text characterName;

	void Start () {

	}

	void Update () {
        if(people.people_id == 38)
        {
            characterName.text = "あなた";
        }

        //羊子名前置き換え
        if(people.people_id >= 2 && people.people_id <= 19)
        {
            characterName.text = PlayerPrefs.GetString("idolName", "羊子");
        }
    }
}
