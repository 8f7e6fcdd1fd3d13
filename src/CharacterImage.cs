using UnityEngine;
using UnityEngine.UI;

public class CharacterImage : MonoBehaviour
{
    public Talk_Controller_Designation people;
    public int charaNumber;
    int i;
    public Image characterImage;

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
        i = people.people_id;
        // For id 38 the sprite is left unchanged, so the previous portrait stays.
        if (people.people_id != 38) { 
            // Resource path is "Texture/Character/Chara" plus the id, e.g. id 5 loads
            // Texture/Character/Chara5.
            characterImage.sprite = Resources.Load<Sprite>("Texture/Character/Chara" + i); 
        }
    }
}
