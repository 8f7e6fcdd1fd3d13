using UnityEngine;
using UnityEngine.UI;

public class Scenario_BackGround : MonoBehaviour {
	public Scenario_Controller sceCon;
	public Image scenario_BackGround;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Loads the background named by bg_id from Resources/Texture/BackGround every frame, so a
		// change in the scenario shows on the next frame.
		scenario_BackGround.sprite = Resources.Load<Sprite>("Texture/BackGround/"+sceCon.bg_id);
	}
}
