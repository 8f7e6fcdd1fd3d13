/*
 * Plays one scenario from the scenario_story table row by row. Start picks scenario_id from
 * PlayerPrefs and loads the first row's staging. SetNextLine, which is public and also called by
 * Update, reads the row at current_sequence and then advances the counter. Each frame, Update
 * reveals the text character by character and drives speaker images, fades, the ending panel and
 * particle effects from the current row's ids. After the last row, Update hands off to loadScene
 * to pick the next scene, while LoadEnding and NotLoadEnding advance the Roundnum progression and
 * leave the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class Scenario_Controller: MonoBehaviour
{
    public GameObject messageWindow;
    public GameObject NameWindow;
	public ScenarioDictionary scenarioDictionary;
	public GameManager gm;
    public GameObject speaker_main;
    public GameObject speaker_left;
    public GameObject speaker_right;
    [SerializeField] private GameObject monologue;
    [SerializeField] private GameObject Panel;
    [SerializeField] private GameObject screenEffectObject;
    [SerializeField] private GameObject leftScreenShineEffectObject;
    [SerializeField] private GameObject rightScreenShineEffectObject;
    [SerializeField] private GameObject topScreenShineEffectObject;
    [SerializeField] private GameObject finEffectObject;

    public string scenario_text = string.Empty;
    private SqliteDatabase sqlDB;
    private string selectQuery;
    private DataTable dataTable;
    public Text scenario;
    /// <summary>
    /// Names the next row to load, one past the row on screen. SetNextLine increments it even when
    /// no row matches or the end is already passed.
    /// </summary>
    private int current_sequence = 1;
	[SerializeField] public int scenario_id;
	/// <summary>
	/// Row count of the scenario, read from each row. Sequences run 1 to text_max, so
	/// current_sequence == text_max + 1 means the last row is on screen.
	/// </summary>
	private int text_max;
    public int speaker_left_id;
    public int speaker_right_id;
    public int speaker_main_id;
    public int bgm_id;
    public int bg_id;

	public string endingWatchFlag = "endingWatchFlag";

    private float scenarioTime;
    private bool endingFlag;
    [SerializeField] private bool isScreenEffectTiming;
    [SerializeField] private bool isFinEffectTiming;

    [SerializeField] private BaseParticle baseParticle;

    public ParticleSystem fadeInBlack;
    public ParticleSystem fadeInWhite;

    public ButtonScaleControllerScenario endingButton;

    /// <summary>
    /// Background id last faded to. Because it starts at 0, the first row with a nonzero bg_id
    /// triggers a black fade.
    /// </summary>
    private int Before_bg_id;
    private int special_id;
    private bool fadeInFlag;
    private bool sp_flag;
    private bool isSceneLoading;

    /// <summary>
    /// Static, so it survives the reload of the Scenario scene that LoadEnding triggers. Start
    /// consumes it to redirect level 41 to scenarios 41 to 43.
    /// </summary>
    private static bool RoundnumFlag = false;

    private void Start()
    {
        isScreenEffectTiming = false;
        isFinEffectTiming = false;

        if (PlayerPrefs.GetInt("scenario_recoll_flag") == 0)
        {
            // In normal play the scenario is level - 1; for example, level 5 plays scenario 4 and
            // stores Scenario4 = 1. During a recall, the flag value itself is the scenario id.
            scenario_id = PlayerPrefs.GetInt("level") - 1;
            PlayerPrefs.SetInt("Scenario" + scenario_id, 1);
        }
        else
        {
            scenario_id = PlayerPrefs.GetInt("scenario_recoll_flag");
        }

        // With level 41 the default is scenario 40. After LoadEnding set RoundnumFlag, Roundnum 1,
        // 2 or 3 (already advanced by LoadEnding) swaps in scenario 41, 42 or 43 and clears the
        // flag.
        if (PlayerPrefs.GetInt ("scenario_recoll_flag") == 0 &&PlayerPrefs.GetInt ("Roundnum") == 1 && PlayerPrefs.GetInt("level") == 41 && RoundnumFlag) {
			RoundnumFlag = false;
			scenario_id = 41;
		}

		if (PlayerPrefs.GetInt ("scenario_recoll_flag") == 0 &&PlayerPrefs.GetInt ("Roundnum") == 2 && PlayerPrefs.GetInt("level") == 41 && RoundnumFlag) {
			RoundnumFlag = false;
			scenario_id = 42;
		}

		if (PlayerPrefs.GetInt ("scenario_recoll_flag") == 0 &&PlayerPrefs.GetInt ("Roundnum") == 3 && PlayerPrefs.GetInt("level") == 41 && RoundnumFlag) {
			RoundnumFlag = false;
			scenario_id = 43;
		}

        Before_bg_id = 0;

        // Reads only the staging columns of row 1, not its text; SetNextLine then re-queries the
        // same row to get the text. If no row matches, text_max stays 0 and SetNextLine never
        // loads any row.
        sqlDB = new SqliteDatabase("story_conversation13.db");
        selectQuery = "select * from scenario_story where scenario_id =" + scenario_id + " and sequence  =" + current_sequence;
		dataTable = sqlDB.ExecuteQuery(selectQuery);

        foreach (DataRow row in dataTable.Rows)
        {
            text_max = (int)row["text_max"];

            speaker_left_id = (int)row["speaker_left_id"];
            speaker_right_id = (int)row["speaker_right_id"];
            speaker_main_id = (int)row["main_speaker_id"];

            bgm_id = (int)row["bgm_id"];
            bg_id = (int)row["bg_id"];

            special_id = (int)row["special_id"];

            if (Before_bg_id != bg_id)
            {
                fadeInBlack.Play();
                Before_bg_id = bg_id;
            }

            // A bgm_id of 0 keeps the current music; a positive id plays the clip named BGM plus
            // the id, for example BGM3.
            if (bgm_id > 0)
            {
                AudioManager.Instance.PlayBGM("BGM" + bgm_id, 0.8f);
            }

            if (special_id == 1 && !fadeInFlag)
            {
                fadeInBlack.Play();
                fadeInFlag = true;
            }
        }

        // Scenario 42 opens on the ending panel instead, and Update calls SetNextLine for it after
        // 7 seconds.
        if (scenario_id != 42)
        {
            SetNextLine();
        }
    }

    /// <summary>
    /// テキスト描画に必要な時間
    /// </summary>
    [SerializeField, Range(0.001f, 1f)] private float intervalForCharacterDisplay = 0.05f;

    // 文字列の表示にかかる時間
    private float timeUntilDisplay;

    // 文字列の表示を開始した時間
    private float timeElapsed = 1f;

    // 表示中の文字数
    private int lastUpdateCharacter = -1;

    /// <summary>
    /// The checks run in order each frame, so later ones override earlier ones. For example, a
    /// bg_id of 20 to 22 hides the speaker images even if the speaker checks above enabled them.
    /// </summary>
    private void Update()
    {
        // With one speaker (right id 0) the main portrait shows; a nonzero right id switches to
        // the left and right pair.
        if (!speaker_main.GetComponent<Image>().enabled && speaker_right_id == 0)
        {
            speaker_main.GetComponent<Image>().enabled = true;
            speaker_left.GetComponent<Image>().enabled = false;
        }

        if (speaker_right_id > 0)
        {
            speaker_left.GetComponent<Image>().enabled = true;
            speaker_right.GetComponent<Image>().enabled = true;
            speaker_main.GetComponent<Image>().enabled = false;
        }

        if (special_id == 1 && !fadeInFlag)
        {
            fadeInBlack.Play();
            fadeInFlag = true;
        }

        // sp_flag is never cleared in this class, so only the first special 2 or 3 row in the
        // scene gets this pause. During it, the images and message window stay hidden for just
        // over 3 seconds.
        if (special_id == 2 && !sp_flag)
        {
            if (!fadeInFlag)
            {
                fadeInBlack.Play();
                fadeInFlag = true;
            }

            speaker_left.GetComponent<Image>().enabled = false;
            speaker_right.GetComponent<Image>().enabled = false;
            speaker_main.GetComponent<Image>().enabled = false;

            messageWindow.SetActive(false);

            scenarioTime += Time.deltaTime;
            if (scenarioTime > 3f)
            {
                messageWindow.SetActive(true);
                scenarioTime = 0;
                sp_flag = true;
            }
        }

        // Works like special 2 but lasts 5 seconds. It also forces bg_id to 5 every frame, so the
        // black fade plays when the pause ends if the background was different.
        if (special_id == 3 && !sp_flag)
        {
            if (!fadeInFlag)
            {
                fadeInBlack.Play();
                fadeInFlag = true;
            }

            speaker_left.GetComponent<Image>().enabled = false;
            speaker_right.GetComponent<Image>().enabled = false;
            speaker_main.GetComponent<Image>().enabled = false;

            messageWindow.SetActive(false);
            bg_id = 5;

            scenarioTime += Time.deltaTime;
            if (scenarioTime > 5f)
            {
                if (Before_bg_id != bg_id)
                {
                    fadeInBlack.Play();
                    Before_bg_id = bg_id;
                }

                messageWindow.SetActive(true);
                scenarioTime = 0;
                sp_flag = true;
            }
        }

        if (special_id == 1 && !fadeInFlag)
        {
            fadeInWhite.Play();
            fadeInFlag = true;
        }

        // A main_speaker_id of 1 shows the monologue frame; any other id hides it.
        if (speaker_main_id == 1)
        {
            monologue.GetComponent<Image>().enabled = true;
        }
        else {

            monologue.GetComponent<Image>().enabled = false;

        }

        if(bg_id >= 20 && bg_id < 23)
        {
            speaker_left.GetComponent<Image>().enabled = false;
            speaker_right.GetComponent<Image>().enabled = false;
            speaker_main.GetComponent<Image>().enabled = false;
        }

        // While row 12 of scenario 41 is shown (current_sequence 13), the message window is hidden
        // and the ending panel shows for just over 7 seconds. Then the next row loads and the
        // window returns. scenarioTime is shared with the special pauses above.
        if (scenario_id == 41 && current_sequence == 13)
        {
            messageWindow.SetActive(false);
            Panel.GetComponent<Image>().enabled = true;
            Panel.GetComponent<EndingPanel>().enabled = true;

            scenarioTime += Time.deltaTime;
            if (scenarioTime > 7f)
            {
                SetNextLine();
                Panel.GetComponent<Image>().enabled = false;
                Panel.GetComponent<EndingPanel>().enabled = false;

                messageWindow.SetActive(true);
                scenarioTime = 0;
            }
        }

        // Scenario 42 opens on the ending panel. SetNextLine here loads row 1, which Start
        // skipped, and endingFlag stops the panel from showing again once the timer has fired.
        if (scenario_id == 42 && current_sequence == 1 && !endingFlag)
        {
            NameWindow.GetComponent<Image>().enabled = false;
            messageWindow.SetActive(false);

            Panel.GetComponent<Image>().enabled = true;
            Panel.GetComponent<EndingPanel>().enabled = true;

            scenarioTime += Time.deltaTime;
            if (scenarioTime > 7f)
            {
                SetNextLine();
                messageWindow.SetActive(true);
                Panel.GetComponent<Image>().enabled = false;
                Panel.GetComponent<EndingPanel>().enabled = false;
                scenarioTime = 0;
                endingFlag = true;
            }
        }

        // Same panel pause as scenario 41, here at row 26 of scenario 43.
        if (scenario_id == 43 && current_sequence == 27)
        {
            messageWindow.SetActive(false);
            Panel.GetComponent<Image>().enabled = true;
            Panel.GetComponent<EndingPanel>().enabled = true;

            scenarioTime += Time.deltaTime;
            if (scenarioTime > 7f)
            {
                SetNextLine();
                Panel.GetComponent<Image>().enabled = false;
                Panel.GetComponent<EndingPanel>().enabled = false;

                messageWindow.SetActive(true);
                scenarioTime = 0;
            }
        }

        // Applies to ending scenarios 41 to 43 only. Background 20 to 22 starts the screen
        // particles, and in normal play the fin effect is queued 3 seconds out once the last row
        // is on screen.
        if (scenario_id == 41 || scenario_id == 42 || scenario_id == 43){
            if (bg_id == 20 || bg_id == 21 || bg_id == 22)
            {
                StartScreenEffect();
            }

            if (current_sequence == text_max + 1 && PlayerPrefs.GetInt("scenario_recoll_flag") == 0)
            {
                isFinEffectTiming = true;
                Invoke("StartFinEffect", 3f);
            }
        }

        // Since current_sequence runs one ahead, this fades the BGM while row text_max - 1 is
        // shown.
        if (text_max == current_sequence)
        {
            AudioManager.Instance.FadeOutBGM(0.3f);
        }

        // Reached only after a tap past the last row, because SetNextLine then only increments the
        // counter. isSceneLoading queues loadScene once, not every frame.
        if (current_sequence > text_max + 1 && !isSceneLoading)
        {
            isSceneLoading = true;
            Invoke("loadScene", 1f);
        }

        if (isScreenEffectTiming)
        {
            isScreenEffectTiming = false;
        }

        // 指定した時間をかけて、0から1に変化する
        var normalizedValue = Mathf.Clamp01((Time.time - timeElapsed) / timeUntilDisplay);
        // Worked example: 20 characters at 0.05 s each give a timeUntilDisplay of 1 s, so 0.5 s
        // after SetNextLine normalizedValue is 0.5 and 10 characters show. A skip sets
        // timeUntilDisplay to 0; positive elapsed time divided by zero clamps to 1, so the whole
        // text shows.
        var updateCharacter = (int)(normalizedValue * subtext.Length);

        // 現在の文字数と前回の文字数が異なっている場合のみ処理を行う
        if (updateCharacter != lastUpdateCharacter)
        {
            //置換
            subtext = scenario_text.Replace ("○○○○", PlayerPrefs.GetString ("idolName", "羊子"));
            // These are the two ending-panel rows handled above, so their text stays blank while
            // the panel is up. subtext is rebuilt from scenario_text just above, picking up the
            // current idolName.
            if((scenario_id == 41 && current_sequence == 13) || (scenario_id == 43 && current_sequence == 27)){
                scenario.text = string.Empty;
            }
            else{
            scenario.text = subtext.Substring(0, updateCharacter);
            }
            lastUpdateCharacter = updateCharacter;
        }
    }

    /// <summary>
    /// The display text: scenario_text with the ○○○○ placeholder replaced by the saved idolName.
    /// Its length sets both the reveal time and the character count.
    /// </summary>
    public string subtext = string.Empty;

	public void addcenario(){
	}

    /// <summary>
    /// Reuses the baseParticle field for each of the four effect objects, so it ends up pointing at
    /// the top effect. Each object needs a BaseParticle component.
    /// </summary>
    private void StartScreenEffect()
    {
        baseParticle = screenEffectObject.GetComponent<BaseParticle>();
        baseParticle.StartParticle(true);

        baseParticle = leftScreenShineEffectObject.GetComponent<BaseParticle>();
        baseParticle.StartParticle(true);

        baseParticle = rightScreenShineEffectObject.GetComponent<BaseParticle>();
        baseParticle.StartParticle(true);

        baseParticle = topScreenShineEffectObject.GetComponent<BaseParticle>();
        baseParticle.StartParticle(true);
    }

    private void StartFinEffect()
    {
        baseParticle = finEffectObject.GetComponent<BaseParticle>();
        baseParticle.StartParticle(true);
    }

    private void ToMainScene()
    {
        Resources.UnloadUnusedAssets();
        SceneManager.LoadScene("Main");
    }

    private void ToScenarioScene()
    {
        Resources.UnloadUnusedAssets();
        SceneManager.LoadScene("Scenario");
    }

    /// <summary>
    /// In recall play it returns to Dictionary. In normal play, scenarios below 40 go to Main,
    /// scenario 40 only scales up the ending button and loads nothing, and scenarios 41 to 43 go to
    /// Main after 10 seconds.
    /// </summary>
    private void loadScene(){
        if (PlayerPrefs.GetInt ("scenario_recoll_flag") == 0 && scenario_id == 41) {
			Invoke ("ToMainScene", 10f);
		}

		if (PlayerPrefs.GetInt ("scenario_recoll_flag") == 0 && scenario_id == 42) {
			Invoke ("ToMainScene", 10f);
		}

		if (PlayerPrefs.GetInt ("scenario_recoll_flag") == 0 && scenario_id == 43) {
			Invoke ("ToMainScene", 10f);
		}

		if(PlayerPrefs.GetInt("scenario_recoll_flag") > 0){
            Resources.UnloadUnusedAssets();
            SceneManager.LoadScene("Dictionary");
        }else if(scenario_id < 40){
            SceneManager.LoadScene("Main");
		} else if(scenario_id == 40){
			endingButton.isScaleUp = true;
		}
    }

	/// <summary>
	/// Checks Roundnum from 2 down to 0 so each call advances it by one step. For example, Roundnum
	/// 1 fails the first check, records Ending2 and becomes 2, so the later == 0 check no longer
	/// matches. A Roundnum of 3 or more changes nothing.
	/// </summary>
	public void NotLoadEnding()
	{
        if (PlayerPrefs.GetInt ("Roundnum") == 2)
        {
            PlayerPrefs.SetInt("Ending3", 1);
            PlayerPrefs.SetInt("Roundnum", 3);
        }

        if (PlayerPrefs.GetInt ("Roundnum") == 1)
        {
            PlayerPrefs.SetInt("Ending2", 1);
            PlayerPrefs.SetInt("Roundnum", 2);
        }

        if (PlayerPrefs.GetInt ("Roundnum") == 0)
        {
            PlayerPrefs.SetInt("Ending1", 1);
            PlayerPrefs.SetInt("Roundnum", 1);
        }

        endingButton.isScaleUp = false;
        endingButton.isScaleDown = true;
		PlayerPrefs.SetInt ("endingWatchFlag", 1);
		Invoke("ToMainScene", 0.5f);
	}

    /// <summary>
    /// Same Roundnum step as NotLoadEnding, but it also sets RoundnumFlag and reloads the Scenario
    /// scene. If level is still 41, Start maps the new Roundnum to a scenario; for example,
    /// Roundnum 0 becomes 1 and scenario 41 plays.
    /// </summary>
    public void LoadEnding()
    {
        if (PlayerPrefs.GetInt ("Roundnum") == 2)
        {
            PlayerPrefs.SetInt("Ending3", 1);
            PlayerPrefs.SetInt("Roundnum", 3);
        }

        if (PlayerPrefs.GetInt ("Roundnum") == 1)
        {
            PlayerPrefs.SetInt("Ending2", 1);
            PlayerPrefs.SetInt("Roundnum", 2);
        }

        if (PlayerPrefs.GetInt ("Roundnum") == 0)
        {
            PlayerPrefs.SetInt("Ending1", 1);
            PlayerPrefs.SetInt("Roundnum", 1);
        }

		RoundnumFlag = true;

        endingButton.isScaleUp = false;
        endingButton.isScaleDown = true;
        PlayerPrefs.SetInt ("endingWatchFlag", 1);
        Invoke("ToScenarioScene", 0.5f);
    }

    /// <summary>
    /// A call while the text is still revealing only completes the reveal; the next call loads the
    /// row at current_sequence.
    /// </summary>
    public void SetNextLine()
    {
        if (IsCompleteDisplayText)
        {
            if (current_sequence < text_max + 1)
            {
                // Opens a new connection for each row. The int columns are unboxed with casts, so
                // each one must hold an int.
                sqlDB = new SqliteDatabase("story_conversation13.db");
                selectQuery = "select * from scenario_story where scenario_id =" + scenario_id + " and sequence  =" + current_sequence;
            	dataTable = sqlDB.ExecuteQuery(selectQuery);

                foreach (DataRow row in dataTable.Rows)
                {
                	scenario_text = (string)row["text"];
                	text_max = (int)row["text_max"];

                	speaker_left_id = (int)row["speaker_left_id"];
                	speaker_right_id = (int)row["speaker_right_id"];
                	speaker_main_id = (int)row["main_speaker_id"];

                	bgm_id = (int)row["bgm_id"];
                	bg_id = (int)row["bg_id"];

                	special_id = (int)row["special_id"];

                	subtext = scenario_text.Replace("○○○○", PlayerPrefs.GetString("idolName", "羊子"));

                	if (Before_bg_id != bg_id)
                	{
                	    fadeInBlack.Play();
                	    Before_bg_id = bg_id;
                	}

                	if (bgm_id > 0)
                	{
                	    AudioManager.Instance.PlayBGM("BGM" + bgm_id, 0.8f);
                	}

                	if (special_id == 1 && !fadeInFlag)
                	{
                	    fadeInBlack.Play();
                	    fadeInFlag = true;
                	}
                }

                current_sequence++;

                // Restarts the reveal clock for the new text. Setting lastUpdateCharacter to -1
                // makes Update redraw even when the character count is 0.
                timeUntilDisplay = subtext.Length * intervalForCharacterDisplay;
                timeElapsed = Time.time;
                lastUpdateCharacter = -1;
            }
            else
            {
                current_sequence++;
            }
        }
        else
        {
            // 文字列の表示が完了していなければ、表示を完了させる
            timeUntilDisplay = 0;
        }
    }

    /// <summary>
    /// True once the current text's reveal time has passed. With the initial timeElapsed of 1 and
    /// timeUntilDisplay of 0, it stays false until Time.time exceeds 1.
    /// </summary>
    public bool IsCompleteDisplayText
    {
        get { return Time.time > timeElapsed + timeUntilDisplay; }
    }
}
