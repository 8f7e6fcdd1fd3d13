/*
 * Runs the game's flow across several scenes and saves its progress flags in PlayerPrefs. On Start
 * it reads those flags and branches on the active scene name: it picks the background music, sets
 * the toggle-button sprites in Config, and on Main replays a pending stage-up effect or jumps to
 * the ending. Each frame on Main it queries the SQLite idols table for the money needed at the
 * current level and sets isMax once that money is reached. It then hides the buttons, resets
 * current money, raises the level and either offers the scenario window or goes to the ending.
 * Timed steps are chained with Invoke by method-name strings, so renaming one of those private
 * methods silently breaks the chain. Karma shows a one-time caution at karmaLimit, and reaching
 * karmaDeadLine triggers BadEnd, whose flag makes the next Update fade out and reload Main.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    [SerializeField] private GameObject loadEffect;
    [SerializeField] private GameObject idolObject;
    [SerializeField] private GameObject fadeInEffect;
    [SerializeField] private GameObject levelUpEffect;
    [SerializeField] private GameObject fadeOutEffect;
    [SerializeField] private GameObject stageLevelUp;
    [SerializeField] private Idol idol;
    [SerializeField] private GameObject nameInputField;
    [SerializeField] private FundSource fundSource;
    [SerializeField] private GameObject noticeTextObject;
    [SerializeField] private GameObject badEndObject;
    [SerializeField] private GameObject spawnerObject;

    [SerializeField] private GameObject debugButtonObject;

    [SerializeField] private GameObject menuControllerObject;
    [SerializeField] private GameObject talkButtonObject;
    [SerializeField] private GameObject dictionaryButtonObject;
    [SerializeField] private GameObject feverTicketButtonObject;
    [SerializeField] private GameObject invincibleButtonObject;
    [SerializeField] private GameObject configButtonObject;
    [SerializeField] private GameObject karmaCautionFlameObject;
    [SerializeField] private GameObject karmaFilterObject;
    [SerializeField] private GameObject ScenarioJumpSelectCanvasObject;
    [SerializeField] private GameObject ToNextRoundButtonObject;
    [SerializeField] private GameObject NextRoundSelectCanvasObject;
    [SerializeField] private GameObject paySelectCanvasObject;
    [SerializeField] private GameObject UpdateNameWindowCanvasObject;

    private Image image;
    public string id;
    public SpriteRenderer mainSpriteRenderer;
    public SpriteRenderer karmaFilter;
    /// <summary>
    /// Key names under which progress and settings are stored in PlayerPrefs; other classes can
    /// read these public strings.
    /// </summary>
    public string CURRENT_MONEY = "currentMoney";
    public string CURRENT_MONEY_REMAINING = "currentMoneyRemaining";
    public string MONEY = "money";
    public string MONEY_REMAINING = "moneyRemaining";
    public string IS_STAGEUP = "isStageUp";
    public string IS_KARMACAUTION = "isKarmaCaution";
    public string IS_STOPNOTIFICATION = "isStopNotification";

    [SerializeField] private float defaultVolume = 1f;
    [SerializeField] private float i;
    [SerializeField] private StageController stageController;
    [SerializeField] private bool isMax;
    [SerializeField] private SqliteDatabase sqlDB;
    [SerializeField] private DataTable dataTable;
    [SerializeField] private string selectQuery;
    [SerializeField] private string databaseNeededMoney;
    /// <summary>
    /// Holds the last value parsed from the database; it keeps its previous value when the query
    /// returns no rows or the level is at maximum.
    /// </summary>
    [SerializeField] private long neededMoney;
    [SerializeField] private Text noticeText;
    [SerializeField] private float badEndTimer;
    [SerializeField] private bool isBadEnd;
    [SerializeField] private Button bgmOnButton;
    [SerializeField] private Button bgmOffButton;
    [SerializeField] private Sprite onOfOnButtonImage;
    [SerializeField] private Sprite offOfOnButtonImage;
    [SerializeField] private Sprite onOfOffButtonImage;
    [SerializeField] private Sprite offOfOffButtonImage;
    [SerializeField] private Image bgmOnImage;
    [SerializeField] private Image bgmOffImage;
    [SerializeField] private Image noticeOnImage;
    [SerializeField] private Image noticeOffImage;

    [SerializeField] private SelectSpawner spawner;
    /// <summary>
    /// Start overwrites both karma thresholds with 80 and 100, so values set in the Inspector have
    /// no effect.
    /// </summary>
    [SerializeField] private int karmaLimit;
    [SerializeField] private int karmaDeadLine;
    [SerializeField] private MenuController menuController;
    [SerializeField] private ButtonScaleController buttonScaleController;
    [SerializeField] private Canvas ScenarioJumpSelectCanvas;
    [SerializeField] private Canvas NextRoundSelectCanvas;
    [SerializeField] private Canvas paySelectCanvas;
    [SerializeField] private Canvas UpdateNameWindowCanvas;
    [SerializeField] private FeverController feverController;
    [SerializeField] private Image toNextRoundButtonImage;
    [SerializeField] private Image invincibleButtonImage;
    [SerializeField] private Button toNextRoundButton;
    [SerializeField] private Button invincibleButton;
    
    /// <summary>
    /// These ints act as 0/1 flags mirrored to PlayerPrefs so they survive scene reloads.
    /// </summary>
    public int isStageUp;
    public int isKarmaCaution;
    public int isStopNotification;
    public static int popCount = 0;
    /// <summary>
    /// True while a level-up or stage effect is running; Update keeps the invincible button hidden
    /// during that time, and ButtonActive clears it.
    /// </summary>
    public bool isEffectTime;

    /// <summary>
    /// Read in Awake so the flags are set before this object's Start; a missing key reads as 0.
    /// </summary>
    void Awake() {
        isStageUp = PlayerPrefs.GetInt(IS_STAGEUP);
        isKarmaCaution = PlayerPrefs.GetInt(IS_KARMACAUTION);
    }

    void Start()
    {
        // The key stores the listener volume itself, 0 or 1 as written by BGMMute and BGMOn, and
        // falls back to defaultVolume when it has never been saved.
        AudioListener.volume = PlayerPrefs.GetFloat("BGMMute", defaultVolume);

        isEffectTime = false;
        isBadEnd = false;
        // Caution appears at 80 karma and the bad end at 100.
        karmaLimit = 80;
        karmaDeadLine = 100;

        if(SceneManager.GetActiveScene().name == "Config"){
            /* お知らせテキストのボタンを外部から読み込み */
            onOfOnButtonImage = Resources.Load<Sprite>("Texture/WindowUI/btn_on_on@2x");
            offOfOnButtonImage = Resources.Load<Sprite>("Texture/WindowUI/btn_on_off@2x");
            onOfOffButtonImage = Resources.Load<Sprite>("Texture/WindowUI/btn_off_on@2x");
            offOfOffButtonImage = Resources.Load<Sprite>("Texture/WindowUI/btn_off_off@2x");
            /* お知らせテキスト表示・非表示セーブデータの読み込み */
            isStopNotification = PlayerPrefs.GetInt(IS_STOPNOTIFICATION, 1);
            
            // Each setting has two buttons, and the lit sprite goes on the option now in effect:
            // volume 0 lights the off button and dims the on button.
            if(AudioListener.volume == 0){
                bgmOnImage.sprite = offOfOnButtonImage;
                bgmOffImage.sprite = onOfOffButtonImage;
            }else{
                bgmOnImage.sprite = onOfOnButtonImage;
                bgmOffImage.sprite = offOfOffButtonImage;
            }

            if(isStopNotification == 0){
                noticeOnImage.sprite = offOfOnButtonImage;
                noticeOffImage.sprite = onOfOffButtonImage;
            }else{
                noticeOnImage.sprite = onOfOnButtonImage;
                noticeOffImage.sprite = offOfOffButtonImage;
            }
        } 

        if(SceneManager.GetActiveScene().name == "Main"){
            // Removes the loading effect spawned by ToNextRound half a second after Main starts.
            Destroy(GameObject.Find("LoadingEFfect(Clone)"), 0.5f);
            // Only the values 0 and 1 choose a track; any other value leaves the current music
            // playing.
            if(stageController.isFirstTime == 0){
                SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("BGM6", 0.5f);
            }

            if(stageController.isFirstTime == 1){
                SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("BGM1", 0.5f);
            }

            /* エンディングシーンを一度も見ていなかったら38歳になった瞬間にエンディングシーンへジャンプ */
            if(idol.level == idol.maxLevel && PlayerPrefs.GetInt("endingWatchFlag", 0) == 0){
                // The white-out plays first and the Scenario scene loads 0.5 s later; clearing the
                // stage-up flag stops a stage effect from also being queued.
                Instantiate(Resources.Load("Particle/WhiteOut"), transform.position, transform.rotation);
                Invoke("ScenarioSceneJump", 0.5f);
                isStageUp = 0;
                PlayerPrefs.SetInt(IS_STAGEUP, isStageUp);
            }
            /* エンディングシーンを一度でも見ていて次のラウンドボタンをアクティブにする */
            if(PlayerPrefs.GetInt("endingWatchFlag", 0) == 1){
                // Players who have seen the ending can start the next round from Main.
                ToNextRoundButtonObject.SetActive(true);
            }
        }

        if(SceneManager.GetActiveScene().name == "Dictionary"){
            SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("BGM1", 0.5f);
        }

        if(SceneManager.GetActiveScene().name == "Talk" || SceneManager.GetActiveScene().name == "MovieAd"){
            SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("BGM8", 0.5f);
        }

        // Replays the stage effect when Main is entered at a stage boundary with the flag pending,
        // for example after returning from Scenario at level 6, 11 or 16; level 1 is excluded.
        if(SceneManager.GetActiveScene().name == "Main" && idol.level % 5 == 1 && idol.level != 1 && isStageUp == 1){
            
            /* 38歳以上はステージレベルアップは起こさない */
            if(idol.level < idol.maxLevel){
                // Buttons are hidden at once, the effect spawns at 0.5 s, the spawner returns at 3
                // s and the buttons at 4 s.
                ButtonHide();
                // The spawner component is enabled, but its object stays inactive until
                // SpawnerActivation runs.
                spawner.enabled = true;
                spawnerObject.SetActive(false);
                Invoke("SummonStageLevelUpEffect", 0.5f);
                Invoke("SpawnerActivation", 3f);
                Invoke("ButtonActive", 4f);
            }

            // From the second round on, the review request comes at 4.5 s, after the buttons
            // return at 4 s.
            if(PlayerPrefs.GetInt("Roundnum") > 0){
                if(idol.level == 21 || idol.level == 41){
                    Invoke("ReviewDialogOpen", 4.5f);
                }
            }
            // The flag is cleared even when the effect was skipped at max level, so this branch
            // runs only once per stage.
            isStageUp = 0;
            PlayerPrefs.SetInt(IS_STAGEUP, isStageUp);
        }

        // These prefabs are loaded in every scene; Update uses them for the level-up effect and
        // for the bad-end fade.
        levelUpEffect = (GameObject)Resources.Load("Particle/LevelUpEffect");
        fadeOutEffect = (GameObject)Resources.Load("Particle/BlackOut");

    }

    /// <summary>
    /// Called through Invoke by name; stageLevelUp is the prefab assigned in the Inspector.
    /// </summary>
    private void SummonStageLevelUpEffect() {
        Instantiate(stageLevelUp, transform.position, transform.rotation);
    }

    void OnApplicationFocus() {
    }


    void Update()
    {
        // The Android back key opens a quit dialog; ApplicationQuit closes the app only when the
        // callback reports false.
        if (Application.platform == RuntimePlatform.Android) {
            if (Input.GetKeyUp(KeyCode.Escape)) {
                DialogManager.Instance.SetLabel("いいえ", "はい", "閉じる");
                DialogManager.Instance.ShowSelectDialog("枕アイドルの終了", "枕アイドルを終了しますか？", result => {
                    ApplicationQuit(result);
                });
            }
        }

        // isBadEnd is a one-shot flag set by BadEnd; it is cleared right away so the fade-out is
        // spawned once and Main reloads 4 s later.
        if(isBadEnd) {
            spawnerObject.SetActive(false);
            Instantiate(fadeOutEffect, transform.position, transform.rotation);
            isBadEnd = false;
            Invoke("MainSceneReload", 4f);
        }

        if(SceneManager.GetActiveScene().name == "Main") {
            // The invincible button shows only when invincible mode is off or unsaved, no effect
            // is running and fever is inactive.
            if(PlayerPrefs.GetInt(idol.IS_INVINCIBLE_MODE) == 0 && isEffectTime == false && feverController.isFever == false){
                invincibleButton.enabled = true;
                invincibleButtonImage.enabled = true;
            }else{
                invincibleButton.enabled = false;
                invincibleButtonImage.enabled = false;
            }

            /* SQLiteから次のステージに行くまでに必要なお金を取得 */
            sqlDB = new SqliteDatabase("idol6.db");
            selectQuery = "select * from idols where level = " + idol.level;
            dataTable = sqlDB.ExecuteQuery(selectQuery);

            foreach (DataRow row in dataTable.Rows) {
                // At max level nothing is parsed. Otherwise separators are stripped, so
                // "1,500,000" becomes 1500000; long.Parse throws on any other non-numeric text.
                if(idol.level < idol.maxLevel){
                    databaseNeededMoney = (string) row["needed_money"];
                    databaseNeededMoney = databaseNeededMoney.Replace(",", string.Empty);
                    neededMoney = long.Parse(databaseNeededMoney);
                }
            }

            // Level-up needs three things: enough money, a level below max, and karma under the
            // dead line.
            if(idol.currentMoney >= neededMoney && idol.level < idol.maxLevel && idol.karma < karmaDeadLine){
                isMax = true;
            }

            // At max level with the ending unseen, isMax stays true, but the level-up branch below
            // needs a lower level, so only isEffectTime is set and the invincible button stays
            // hidden.
            if(idol.level == idol.maxLevel &&  PlayerPrefs.GetInt("endingWatchFlag") == 0){
                isMax = true;
            }

            /* カルマが警告ラインを超えた初回のみ警告を表示 */
            if(idol.karma >= karmaLimit && isKarmaCaution == 0 && idol.currentMoney < neededMoney){
                isKarmaCaution = 1;
                PlayerPrefs.SetInt(IS_KARMACAUTION, isKarmaCaution);
                menuController.CanvasEnableChangeTrue();
                karmaCautionFlameObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                buttonScaleController.isScaleUp = true;
                spawnerObject.SetActive(false);
            }

            /* monryの最大値を超えたらワインドウを出してレベルアップ */
            if(isMax)
            {
                // Set before the branch, so the invincible button hides from this frame until
                // ButtonActive runs.
                isEffectTime = true;
                /* 38以下はオリジナルストーリー進行時の処理 */
                if(idol.level < idol.maxLevel){
                    
                    // The scenario for the level just finished is unlocked before UpdateLevel
                    // runs; for example, finishing level 5 stores "Scenario5" = 1.
                    PlayerPrefs.SetInt("scenario_recoll_flag", 0); 
                    PlayerPrefs.SetInt("Scenario" + idol.level, 1);

                    ButtonHide();

                    // Money is reset and isMax cleared before the level changes, so the next frame
                    // checks against the new level's requirement and the level-up cannot repeat.
                    idol.ResetCurrentMoney();
                    Instantiate(levelUpEffect, transform.position, transform.rotation);
                    isMax = false;
                    idol.UpdateLevel();
                    // After the increment, level % 5 == 1 means a new stage began, such as 10 to
                    // 11. The saved flag lets ScenarioJumpSelectNo or Start on Main play the stage
                    // effect.
                    if(idol.level % 5 == 1){
                        isStageUp = 1;
                        PlayerPrefs.SetInt(IS_STAGEUP, isStageUp);
                    }
                    // If the new level has reached max, the ending starts on its own instead of
                    // offering the window.
                    if(idol.level != idol.maxLevel){
                        spawnerObject.SetActive(false);
                        Invoke("ScenarioJumpSelectWindowOpen", 4f);
                    }else{
                        /* 38歳になったらウィンドウ出さずに勝手にエンディングにジャンプ */
                        Invoke("SpawnerObjectHide", 0.1f);
                        // The spawner hides at 0.1 s, the music fades over 0.5 s, the white-out
                        // comes at 3.5 s and Scenario loads at 4 s.
                        SingletonMonoBehaviour<AudioManager>.Instance.FadeOutBGM(0.5f);
                        Invoke("WhiteOutEffect", 3.5f);
                        Invoke("ScenarioSceneJump", 4f);
                    }
                }

            }

            /* KarmaDeadLineと同じになったらBadEndイベント発進 */
            if(idol.karma == karmaDeadLine){
                // BadEnd resets karma to 0, so this fires once each time karma lands exactly on
                // the dead line.
                BadEnd();
            }
        }
    }

    /// <summary>
    /// The window starts squashed to 0.1 height, and ButtonScaleController's flags animate it up;
    /// the close method sets full scale and flips the flags to shrink it. The other select windows
    /// follow the same pattern.
    /// </summary>
    private void ScenarioJumpSelectWindowOpen() {

        ScenarioJumpSelectCanvasObject.transform.localScale = new Vector3(1, 0.1f, 1);
        ScenarioJumpSelectCanvas.enabled = true;
        ScenarioJumpSelectCanvasObject.GetComponent<ButtonScaleController>().isScaleUp = true;
        ScenarioJumpSelectCanvasObject.GetComponent<ButtonScaleController>().isScaleDown = false;
    }

    private void ScenarioJumpSelectWindowClose() {
        ScenarioJumpSelectCanvasObject.transform.localScale = new Vector3(1, 1, 1);
        ScenarioJumpSelectCanvasObject.GetComponent<ButtonScaleController>().isScaleDown = true;
        ScenarioJumpSelectCanvasObject.GetComponent<ButtonScaleController>().isScaleUp = false;

    }

    /// <summary>
    /// isStageUp is left set, so when Main starts again after the scenario, Start plays any pending
    /// stage effect.
    /// </summary>
    public void ScenarioJumpSelectYes() {
        SingletonMonoBehaviour<AudioManager>.Instance.FadeOutBGM(0.5f);
        Instantiate(Resources.Load("Particle/WhiteOut"), transform.position, transform.rotation);
        ScenarioJumpSelectCanvas.enabled = false;
        Invoke("ScenarioSceneJump", 0.5f);
        Resources.UnloadUnusedAssets();

    }

    /// <summary>
    /// Declining the scenario resumes play here. At a stage boundary the effect plays at 0.5 s, the
    /// spawner returns at 4 s and the buttons at 5 s, and the flag is cleared so Start will not
    /// repeat it.
    /// </summary>
    public void ScenarioJumpSelectNo() {
        ScenarioJumpSelectWindowClose();
        if(idol.level % 5 == 1 && isStageUp == 1){
            spawnerObject.SetActive(false);
            Invoke("SummonStageLevelUpEffect", 0.5f);
            isStageUp = 0;
            PlayerPrefs.SetInt(IS_STAGEUP, isStageUp);
            Invoke("SpawnerActivation", 4f);

            /* フィーバー状態でなければボタンオン */
            if(feverController.isFever == false){
                Invoke("ButtonActive", 5f);
            }

            isEffectTime = false;
        }else{
            isEffectTime = false;
            // With no stage effect, the spawner and buttons return at once; buttons stay hidden
            // during fever, and ButtonActive also clears isEffectTime.
            SpawnerActivation();
            /* フィーバー状態でなければボタンオン */
            if(feverController.isFever == false){
                ButtonActive();
            }
        }
    }

    private void ScenarioSceneJump() {
        SceneManager.LoadScene("Scenario");
    }

    private void WhiteOutEffect() {
        Instantiate(Resources.Load("Particle/WhiteOut"), transform.position, transform.rotation);
    }

    private void FadeOutEffect() {
        Instantiate(fadeOutEffect, transform.position, transform.rotation);
    }

    /// <summary>
    /// Only in the Talk scene is the value stored, under "passKarma"; in other scenes the call does
    /// nothing.
    /// </summary>
    public void AddKarma(int getKarma) {

        if(SceneManager.GetActiveScene().name == "Talk"){
            PlayerPrefs.SetInt("passKarma", getKarma);
        }
    }

    public void ResetFirstTime() {
        PlayerPrefs.SetFloat(stageController.FIRST_STARTUP, 0f);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The fields are reset in memory, then DeleteAll wipes every PlayerPrefs key, including
    /// progress flags, the ending flag and the audio and notice settings.
    /// </summary>
    public void AllResetAll() {

        idol.money = 0;
        idol.currentMoney = 0;
        idol.karma = 0;
        idol.level = 1;
        idol.feverTicket = 3;
        idol.restTalkTimes = 3;
        idol.money = 0;
        idol.currentMoney = 0;
        
        PlayerPrefs.DeleteKey(MONEY);
        PlayerPrefs.DeleteKey(CURRENT_MONEY);
        PlayerPrefs.Save();
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Each reset sets the in-memory value and deletes the key, so later reads get that key's
    /// default.
    /// </summary>
    public void ResetMoney(){
        idol.money = 0;
        idol.currentMoney = 0;
        
        PlayerPrefs.DeleteKey(MONEY);
        PlayerPrefs.DeleteKey(CURRENT_MONEY);
        PlayerPrefs.Save();
    }

    public void ResetCurrentMoney(){
        idol.currentMoney = 0;

        PlayerPrefs.DeleteKey(CURRENT_MONEY);
        PlayerPrefs.Save();
    }

    public void ResetLevel(){
        idol.level = 1;

        PlayerPrefs.DeleteKey("level");
        PlayerPrefs.Save();
    }

    public void ResetKarma(){
        idol.karma = 0;

        PlayerPrefs.DeleteKey("karma");
        PlayerPrefs.Save();
    }

    public void ResetFeverTicket(){
        idol.feverTicket = 3;

        PlayerPrefs.DeleteKey(idol.FEVER_TICKET);
        PlayerPrefs.Save();
    }

    public void ResetRestTalkCount () {
        idol.restTalkTimes = 3;

        PlayerPrefs.DeleteKey(idol.REST_TALK_TIMES);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Resetting karma here keeps Update's dead-line check from firing again. isBadEnd is handled
    /// on the next Update, which fades out and reloads Main.
    /// </summary>
    public void BadEnd() {
        badEndObject.GetComponent<Canvas>().enabled = true;
        ResetCurrentMoney();
        ResetKarma();
        isBadEnd = true;
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("BadCondition", 0f);
    }

    public void LoadScene() {
        SceneManager.LoadScene("Main");
    }

    /// <summary>
    /// isMax alone drives the level-up; the next Update runs it if the level is below max.
    /// </summary>
    public void LevelUp() {
        isMax = true;
    }

    /// <summary>
    /// The stored keys are idol.MAN followed by each sales index, from 0 up to sales.Length minus
    /// 1.
    /// </summary>
    public void ResetMenCount() {
        for(int i = 0; i < idol.sales.Length; i++){
            idol.sales[i] = 0;
            
            PlayerPrefs.DeleteKey(idol.MAN + i);
            PlayerPrefs.Save();
        }
    }
    
    /// <summary>
    /// Finds the NoticeText object by name on each click and replaces its text.
    /// </summary>
    public void OnClickNameInputNoButton() {
        noticeTextObject = GameObject.Find("NoticeText");
        noticeText = noticeTextObject.GetComponent<Text> ();
        noticeText.text = "そんなこと言わずに頼むよ\n な？　な？";
    }

    /* 音量セッティング */
    public void BGMMute () {
        // AudioListener.volume scales all audio, not only music, and the value is saved under the
        // key Start reads.
        AudioListener.volume = 0;
        PlayerPrefs.SetFloat("BGMMute", AudioListener.volume);
        
        bgmOnImage.sprite = offOfOnButtonImage;
        bgmOffImage.sprite = onOfOffButtonImage;
    }

    public void SEMute () {
        // Only the flag is stored here; this class never reads it.
        PlayerPrefs.SetInt("SEMute", 1);
    }


    public void BGMOn () {
        AudioListener.volume = 1;
        PlayerPrefs.SetFloat("BGMMute", AudioListener.volume);

        bgmOnImage.sprite = onOfOnButtonImage;
        bgmOffImage.sprite = offOfOffButtonImage;
    }

    public void SEOn () {
        PlayerPrefs.SetInt("SEMute", 0);
    }

    public void DebugOn () {
        if(debugButtonObject.GetComponent<Canvas>().enabled == false) {
            debugButtonObject.GetComponent<Canvas>().enabled = true;
        }else{
            debugButtonObject.GetComponentInParent<Canvas>().enabled = false;
        }
    }


    /// <summary>
    /// Called through Invoke by name after stage effects and scenario choices.
    /// </summary>
    private void SpawnerActivation() {
        spawnerObject.SetActive(true);
    }

    /// <summary>
    /// Setting 0 lets Update show the karma caution again the next time karma reaches the limit.
    /// </summary>
    public void KarmaCautionReset () {
        isKarmaCaution = 0;
        PlayerPrefs.SetInt(IS_KARMACAUTION, isKarmaCaution);
    }

    /// <summary>
    /// Hides the main buttons by disabling their Image, Button and badge components. Talk,
    /// dictionary, fever and invincible are also deactivated, the config button only has its
    /// components disabled, and the karma filter is hidden. ButtonActive undoes it.
    /// </summary>
    public void ButtonHide() {
        karmaFilter.enabled = false;
        talkButtonObject.GetComponent<Image>().enabled = false;
        talkButtonObject.GetComponent<Button>().enabled = false;
        talkButtonObject.transform.FindChild("Badge").transform.FindChild("RestTalkCount").gameObject.GetComponent<Text>().enabled = false;
        talkButtonObject.SetActive(false);
        dictionaryButtonObject.GetComponent<Image>().enabled = false;
        dictionaryButtonObject.GetComponent<Button>().enabled = false;
        dictionaryButtonObject.SetActive(false);
        feverTicketButtonObject.GetComponent<Image>().enabled = false;
        feverTicketButtonObject.GetComponent<Button>().enabled = false;
        feverTicketButtonObject.transform.FindChild("Badge").gameObject.transform.GetComponent<Image>().enabled = false;
        feverTicketButtonObject.transform.FindChild("Badge").gameObject.transform.FindChild("RestFaverCount").gameObject.GetComponent<Text>().enabled = false;
        feverTicketButtonObject.SetActive(false);
        invincibleButtonObject.GetComponent<Image>().enabled = false;
        invincibleButtonObject.GetComponent<Button>().enabled = false;
        configButtonObject.GetComponent<Image>().enabled = false;
        configButtonObject.GetComponent<Button>().enabled = false;
        toNextRoundButton.enabled = false;
        toNextRoundButtonImage.enabled = false;
        invincibleButtonObject.SetActive(false);
    }

    /// <summary>
    /// Clears isEffectTime as well, so Update can show the invincible button again.
    /// </summary>
    public void ButtonActive() {
        karmaFilter.enabled = true;
        isEffectTime = false;

        talkButtonObject.GetComponent<Image>().enabled = true;
        talkButtonObject.GetComponent<Button>().enabled = true;
        talkButtonObject.transform.FindChild("Badge").transform.FindChild("RestTalkCount").gameObject.GetComponent<Text>().enabled = true;
        talkButtonObject.SetActive(true);

        dictionaryButtonObject.GetComponent<Image>().enabled = true;
        dictionaryButtonObject.GetComponent<Button>().enabled = true;
        dictionaryButtonObject.SetActive(true);

        feverTicketButtonObject.GetComponent<Image>().enabled = true;
        feverTicketButtonObject.GetComponent<Button>().enabled = true;
        feverTicketButtonObject.transform.FindChild("Badge").gameObject.transform.GetComponent<Image>().enabled = true;
        feverTicketButtonObject.transform.FindChild("Badge").gameObject.transform.FindChild("RestFaverCount").gameObject.GetComponent<Text>().enabled = true;
        feverTicketButtonObject.SetActive(true);

        invincibleButtonObject.GetComponent<Image>().enabled = true;
        invincibleButtonObject.GetComponent<Button>().enabled = true;

        configButtonObject.GetComponent<Image>().enabled = true;
        configButtonObject.GetComponent<Button>().enabled = true;

        invincibleButtonObject.SetActive(true);

        // The next-round button returns only at or above max level.
        if(idol.level >= idol.maxLevel){
            toNextRoundButton.enabled = true;
            toNextRoundButtonImage.enabled = true;
        }
    }

    private void SpawnerObjectHide() {
        spawnerObject.SetActive(false);
    }

    private void MainSceneReload() {
        SceneManager.LoadScene("Main");
    }

    /// <summary>
    /// Starts a new round: karma and level are reset and the ending flag is cleared, but money is
    /// kept. The loading effect spawned here is destroyed by Start on Main after the reload at 1 s.
    /// </summary>
    public void ToNextRound() {
        ResetKarma();
        ResetLevel();
        PlayerPrefs.SetInt("endingWatchFlag", 0);
        // Clears the point keys for indexes 1 to 9 with the three prefixes.
        for(int i = 1; i <= 9; i++){
            PlayerPrefs.DeleteKey("FrontPoint" + i);
            PlayerPrefs.DeleteKey("CenterPoint" + i);
            PlayerPrefs.DeleteKey("BackPoint" + i);
        }
        NextRoundSelectWindowClose();
        Invoke("MainSceneReload", 1f);
        Instantiate(Resources.Load("Prefabs/LoadingEFfect"), transform.position, transform.rotation);
    }

    public void NextRoundSelectWindowOpen() {
        // The spawner stays off while the window is open, and the close method turns it back on.
        spawnerObject.SetActive(false);
        NextRoundSelectCanvasObject.transform.localScale = new Vector3(1, 0.1f, 1);
        NextRoundSelectCanvas.enabled = true;
        NextRoundSelectCanvasObject.GetComponent<ButtonScaleController>().isScaleUp = true;
        NextRoundSelectCanvasObject.GetComponent<ButtonScaleController>().isScaleDown = false;
    }
    public void NextRoundSelectWindowClose() {
        spawnerObject.SetActive(true);
        NextRoundSelectCanvasObject.transform.localScale = new Vector3(1, 1f, 1);
        NextRoundSelectCanvasObject.GetComponent<ButtonScaleController>().isScaleDown = true;
        NextRoundSelectCanvasObject.GetComponent<ButtonScaleController>().isScaleUp = false;
    }
    public void StartInvincibleMode() {
        // The saved flag makes Update hide the invincible button from then on.
        idol.isInvincibleMode = 1;
        PlayerPrefs.SetInt(idol.IS_INVINCIBLE_MODE, idol.isInvincibleMode);
        idol.UpdateFeverTicket(0);
    }

    /// <summary>
    /// Same open and close pattern as the scenario window, with the spawner paused while it is
    /// open.
    /// </summary>
    public void paySelectWindowOpen() {
        spawnerObject.SetActive(false);
        paySelectCanvasObject.transform.localScale = new Vector3(1, 0.1f, 1);
        paySelectCanvas.enabled = true;
        paySelectCanvasObject.GetComponent<ButtonScaleController>().isScaleUp = true;
        paySelectCanvasObject.GetComponent<ButtonScaleController>().isScaleDown = false;
    }
    
    public void paySelectWindowClose() {
        spawnerObject.SetActive(true);
        paySelectCanvasObject.transform.localScale = new Vector3(1, 1f, 1);
        paySelectCanvasObject.GetComponent<ButtonScaleController>().isScaleDown = true;
        paySelectCanvasObject.GetComponent<ButtonScaleController>().isScaleUp = false;
    }

    /* 名前入力で利用 */
    public void UpdateNameWindowOpen() {
        UpdateNameWindowCanvasObject.transform.localScale = new Vector3(1, 0.1f, 1);
        UpdateNameWindowCanvas.enabled = true;
        UpdateNameWindowCanvasObject.GetComponent<ButtonScaleController>().isScaleUp = true;
        UpdateNameWindowCanvasObject.GetComponent<ButtonScaleController>().isScaleDown = false;
    }

    public void UpdateNameWindowClose() {
        UpdateNameWindowCanvasObject.transform.localScale = new Vector3(1, 1f, 1);
        UpdateNameWindowCanvasObject.GetComponent<ButtonScaleController>().isScaleDown = true;
        UpdateNameWindowCanvasObject.GetComponent<ButtonScaleController>().isScaleUp = false;
    }

    public void NotificationOn() {
        // 1 means notices are shown, which matches the default Start reads.
        isStopNotification = 1;
        PlayerPrefs.SetInt(IS_STOPNOTIFICATION, isStopNotification);
        noticeOnImage.sprite = onOfOnButtonImage;
        noticeOffImage.sprite = offOfOffButtonImage;
    }

    public void NotificationOff() {
        isStopNotification = 0;
        PlayerPrefs.SetInt(IS_STOPNOTIFICATION, isStopNotification);
        noticeOnImage.sprite = offOfOnButtonImage;
        noticeOffImage.sprite = onOfOffButtonImage;
    }

    private void ApplicationQuit(bool result) {
        // The app quits only when the dialog callback returns false.
        if(result == false) {
            Application.Quit();
        }
    }

    private void ReviewDialogOpen() {
        // Invoked by name from Start at 4.5 s; the answer goes to PleaseReviewWindowOpen.
        DialogManager.Instance.SetLabel("いいえ", "はい", "閉じる");
        DialogManager.Instance.ShowSelectDialog("レビューのお願い", "よろしければゲームのレビューをお願い致します", result => {
            PleaseReviewWindowOpen(result);
        });
    }

    private void PleaseReviewWindowOpen(bool result) {
        // On a false result it opens the store review page for iOS or Android; other platforms do
        // nothing.
        if(result == false) {
            if(Application.platform == RuntimePlatform.IPhonePlayer){
                Application.OpenURL("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id=YOUR_APP_STORE_ID&onlyLatestVersion=true&pageNumber=0&sortOrdering=1&type=Purple+Software");
            }else if(Application.platform == RuntimePlatform.Android){
                Application.OpenURL("market://details?id=YOUR_ANDROID_PACKAGE_ID");
            }
        }
    }
}
