/*
 * Fills the main screen's UI Images with sprites loaded from the Resources folder when the object
 * starts. Start loads each sprite from a fixed path under Texture/WindowUI into the Sprite fields,
 * then starts LoadImage. LoadImage copies those sprites onto the Images linked in the Inspector:
 * the main layout, a second layout whose fields carry the t_ prefix, and three confirmation
 * windows. Several sprites are shared, such as one badge sprite for every badge and one frame and
 * yes/no pair for all three windows. The sprites must be loaded before LoadImage runs, and the
 * order inside Start ensures this.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class UIImageSeter : MonoBehaviour {
	/// <summary>
	/// Images on the main layout; each must be linked in the Inspector, because LoadImage
	/// dereferences every one and a missing link throws, leaving the Images after it without
	/// sprites.
	/// </summary>
	[SerializeField]
	private Image cartain;
	[SerializeField]
	private Image frame;
	[SerializeField]
	private Image configButton;
	[SerializeField]
	private Image dictionaryButton;
	[SerializeField]
	private Image dicBadge;
	[SerializeField]
	private Image invincibleButton;
	[SerializeField]
	private Image levelBand;
	[SerializeField]
	private Image coin;
	[SerializeField]
	private Image underCoinBar;
	[SerializeField]
	private Image coinBar;
	[SerializeField]
	private Image heart;
	[SerializeField]
	private Image heartEmpty;
	[SerializeField]
	private Image heartBlack;
	[SerializeField]
	private Image heartBadge;
	[SerializeField]
	private Image ticketBadge;
	[SerializeField]
	private Image cameraButton;
	[SerializeField]
	private Image toNextRoundButton;
	/// <summary>
	/// Images of the second layout; most reuse the sprite of their main-layout counterpart, and
	/// t_TicketButton is the only Image that receives ticketButtonSprite.
	/// </summary>
	[SerializeField]
	private Image t_Cartain;
	[SerializeField]
	private Image t_Flame;
	[SerializeField]
	private Image t_Coin;
	[SerializeField]
	private Image t_UnderCoinBar;
	[SerializeField]
	private Image t_CoinBar;
	[SerializeField]
	private Image t_LevelBand;
	[SerializeField]
	private Image t_Heart;
	[SerializeField]
	private Image t_HeartBadge;
	[SerializeField]
	private Image t_HeartEmpty;
	[SerializeField]
	private Image t_HeartBlack;
	[SerializeField]
	private Image t_CameraButton;
	[SerializeField]
	private Image t_TicketButton;
	[SerializeField]
	private Image t_TicketBadge;
	[SerializeField]
	private Image t_DictionaryButton;
	[SerializeField]
	private Image t_ConfigButton;

	[SerializeField]
	private Image karmaCoutionFlame;
	[SerializeField]
	private Image karmaCoutionYesButton;
	[SerializeField]
	private Image karmaCoutionNoButton;
	
	[SerializeField]
	private Image sceneJumpFlame;
	[SerializeField]
	private Image sceneJumpYesButton;
	[SerializeField]
	private Image sceneJumpNoButton;
	
	[SerializeField]
	private Image nextRoundSelectFlame;
	[SerializeField]
	private Image nextRoundSelectYesButton;
	[SerializeField]
	private Image nextRoundSElectNoButton;
	

	/// <summary>
	/// These Sprite fields are serialized, but Start overwrites every one of them from Resources,
	/// so values set in the Inspector do not reach LoadImage; a path that matches no asset leaves
	/// its field null.
	/// </summary>
	[SerializeField]
	private Sprite yesButtonSprite;
	[SerializeField]
	private Sprite noButtonSprite;

	[SerializeField]
	private Sprite flameSprite;
	[SerializeField]
	private Sprite cartainSprite;
	[SerializeField]
	private Sprite heartFlameSprite;
	[SerializeField]
	private Sprite heartEmptySprite;
	[SerializeField]
	private Sprite heartBlackSprite;
	[SerializeField]
	private Sprite configButtonSprite;
	[SerializeField]
	private Sprite cameraButtonSprite;
	[SerializeField]
	private Sprite dictionaryButtonSprite;
	[SerializeField]
	private Sprite badgeSprite;
	[SerializeField]
	private Sprite invincibleButtonSprite;
	[SerializeField]
	private Sprite levelBandSprite;
	[SerializeField]
	private Sprite coinSprite;
	[SerializeField]
	private Sprite underCoinBarSprite;
	[SerializeField]
	private Sprite coinBarSprite;
	[SerializeField]
	private Sprite selectWindowFlame;
	[SerializeField]
	private Sprite toNextRoundButtonSprite;
	[SerializeField]
	private Sprite reNameButtonSprite;
	[SerializeField]
	private Sprite tutorialButtonSprite;

	[SerializeField]
	private Sprite ticketButtonSprite;


	/// <summary>
	/// Resources.Load only finds assets inside a Resources folder, with the path relative to that
	/// folder and without a file extension, so moving or renaming a texture means changing its
	/// string here.
	/// </summary>
	void Start () {
		yesButtonSprite = Resources.Load<Sprite>( "Texture/WindowUI/btn_yes_off@2x" );
		noButtonSprite = Resources.Load<Sprite>( "Texture/WindowUI/btn_no_off@2x" );


		flameSprite = Resources.Load<Sprite>( "Texture/WindowUI/frame_main@2x" );
		cartainSprite = Resources.Load<Sprite>( "Texture/WindowUI/bg_maintop@2x" );
		heartFlameSprite = Resources.Load<Sprite>( "Texture/WindowUI/img_heart_ground@2x" );
		heartEmptySprite = Resources.Load<Sprite>( "Texture/WindowUI/img_heart@2x" );
		heartBlackSprite = Resources.Load<Sprite>( "Texture/WindowUI/img_heart_max@2x" );
		configButtonSprite = Resources.Load<Sprite>( "Texture/WindowUI/icon_setting@2x" );
		cameraButtonSprite = Resources.Load<Sprite>( "Texture/WindowUI/icon_camera@2x" );
		dictionaryButtonSprite = Resources.Load<Sprite>( "Texture/WindowUI/icon_dic@2x" );
		// One badge sprite serves every badge Image on both layouts.
		badgeSprite = Resources.Load<Sprite>( "Texture/WindowUI/red_circle@2x" );
		invincibleButtonSprite = Resources.Load<Sprite>( "Texture/WindowUI/icon_muteki@2x" );
		levelBandSprite = Resources.Load<Sprite>( "Texture/WindowUI/img_lv@2x" );
		coinSprite = Resources.Load<Sprite>( "Texture/WindowUI/img_coin@2x" );
		underCoinBarSprite = Resources.Load<Sprite>( "Texture/WindowUI/img_bg_gauge@2x" );
		coinBarSprite = Resources.Load<Sprite>( "Texture/WindowUI/img_gauge@2x" );

		selectWindowFlame = Resources.Load<Sprite>( "Texture/WindowUI/bg_select@2x" );
		toNextRoundButtonSprite = Resources.Load<Sprite>( "Texture/WindowUI/btn_restart@2x" );
		reNameButtonSprite = Resources.Load<Sprite>( "Texture/WindowUI/btn_restart@2x" );
		tutorialButtonSprite = Resources.Load<Sprite>( "Texture/WindowUI/btn_tutorial@2x" );


		ticketButtonSprite = Resources.Load<Sprite>( "Texture/WindowUI/icon_ticket@2x" );
		// The coroutine is started by its method name as a string, so renaming LoadImage requires
		// changing this string too. LoadImage reaches no yield until its end, so all assignments
		// finish inside this call, before Start returns.
		StartCoroutine( "LoadImage" );
	}
	
	void Update () {

	}

	/// <summary>
	/// Assigns each loaded sprite to its Image in one pass; the closing yield break only ends the
	/// coroutine, so no frame passes between assignments.
	/// </summary>
	private IEnumerator LoadImage() {
		cartain.sprite = cartainSprite;
		frame.sprite = flameSprite;
		configButton.sprite = configButtonSprite;
		dictionaryButton.sprite = dictionaryButtonSprite;
		dicBadge.sprite = badgeSprite;
		invincibleButton.sprite = invincibleButtonSprite;
		levelBand.sprite = levelBandSprite;
		coin.sprite = coinSprite;
		underCoinBar.sprite = underCoinBarSprite;
		coinBar.sprite = coinBarSprite;
		heart.sprite = heartFlameSprite;
		heartEmpty.sprite = heartEmptySprite;
		heartBlack.sprite = heartBlackSprite;
		heartBadge.sprite = badgeSprite;
		ticketBadge.sprite = badgeSprite;
		cameraButton.sprite = cameraButtonSprite;
		toNextRoundButton.sprite = toNextRoundButtonSprite;

		// The second layout reuses the main layout's sprites, plus the ticket button sprite that
		// only it shows.
		t_Cartain.sprite = cartainSprite;
		t_Flame.sprite = flameSprite;
		t_Coin.sprite = coinSprite;
		t_UnderCoinBar.sprite = underCoinBarSprite;
		t_CoinBar.sprite = coinBarSprite;
		t_LevelBand.sprite = levelBandSprite;
		t_Heart.sprite = heartFlameSprite;
		t_HeartBadge.sprite = badgeSprite;
		t_HeartEmpty.sprite = heartEmptySprite;
		t_HeartBlack.sprite = heartBlackSprite;
		t_CameraButton.sprite = cameraButtonSprite;
		t_TicketButton.sprite = ticketButtonSprite;
		t_TicketBadge.sprite = badgeSprite;
		t_DictionaryButton.sprite = dictionaryButtonSprite;
		t_ConfigButton.sprite = configButtonSprite;

		// selectWindowFlame, yesButtonSprite and noButtonSprite are shared by all three windows,
		// so replacing one of these sprites restyles every window.
		karmaCoutionFlame.sprite = selectWindowFlame;
		karmaCoutionYesButton.sprite = yesButtonSprite;
		karmaCoutionNoButton.sprite = noButtonSprite;

		sceneJumpFlame.sprite = selectWindowFlame;
		sceneJumpYesButton.sprite = yesButtonSprite;
		sceneJumpNoButton.sprite = noButtonSprite;

		nextRoundSelectFlame.sprite = selectWindowFlame;
		nextRoundSelectYesButton.sprite = yesButtonSprite;
		nextRoundSElectNoButton.sprite = noButtonSprite;
		yield break;
	}
}
