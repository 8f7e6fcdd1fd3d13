/*
 * Loads the sprites for a purchase window and its buttons at start. After that, each frame it
 * chooses the ticket button's icon from the saved isInvincibleMode value.
 */
using UnityEngine;
using UnityEngine.UI;

public class PaySelectCanvasManager : MonoBehaviour {
	[SerializeField] private Image windowImage;
	[SerializeField] private Image yesButtonImage;
	[SerializeField] private Image noButtonImage;
	[SerializeField] private Image TicketButtonImage;


	// Use this for initialization
	void Start () {
		this.windowImage.sprite = Resources.Load<Sprite>("Texture/WindowUI/bg_buy@2x");
		this.yesButtonImage.sprite = Resources.Load<Sprite>("Texture/WindowUI/btn_buy@2x");
		this.noButtonImage.sprite = Resources.Load<Sprite>("Texture/WindowUI/icon_close_buy@2x");
		this.TicketButtonImage.sprite = Resources.Load<Sprite>("Texture/WindowUI/icon_ticket@2x");
	}
	
	// Update is called once per frame
	void Update () {
		// GetInt returns 0 for a key that was never saved, so the regular ticket icon is the
		// default and any other value shows the unlimited icon. The sprite is reloaded from
		// Resources every frame.
		if (PlayerPrefs.GetInt ("isInvincibleMode") == 0) {
			this.TicketButtonImage.sprite = Resources.Load<Sprite>("Texture/WindowUI/icon_ticket@2x");
		} else {
			this.TicketButtonImage.sprite = Resources.Load<Sprite>("Texture/WindowUI/icon_ticket_unlimited@2x");
		}
	}
}
