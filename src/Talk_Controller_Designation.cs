/*
 * Runs a conversation read from SQLite, with a typewriter reveal and branching choices. Start
 * picks a starting talk from the saved stage level, sets the background and loads the first line
 * through addTalk. addTalk loads each following row and starts its timed reveal, and Update draws
 * the revealed prefix each frame. Once current_sequence passes talk_max + 1, Update either opens a
 * two- or three-option choice from the choice table or, when there are no choices, returns to the
 * Main scene. Choice handlers apply karma, spawn effects through EffectSpawner and continue with
 * the chosen follow-up talk.
 */
using System;
using System.Data;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Talk_Controller_Designation : MonoBehaviour {
    [SerializeField]
    private GameObject GameManagerObject;
    [SerializeField]
    private GameObject idolObject;
    [SerializeField]
    private GameManager gameManager;
    [SerializeField]
    private Idol idol;
    [SerializeField]
    private AudioSource sound;

    public GameObject messageWindow;
    public GameObject selectWindow;
    public GameObject A_Button2;
    public GameObject B_Button2;
    public GameObject A_Button;
    public GameObject B_Button;
    public GameObject C_Button;
    [SerializeField]
    private GameObject selectCanvas;
    [SerializeField]
    private GameObject effectSpawnerObject;
    [SerializeField]
    private EffectSpawner effectSpawner;
    [SerializeField]
    private ParticleSystem fadeOut;

    //Text用
    public Text talk;
    SqliteDatabase sqlDB;
    string selectQuery;
    DataTable dataTable;

    public Text A, B, C, A2, B2;

    private int A_after_talk_id;
    private int B_after_talk_id;
    private int C_after_talk_id;
    //選択肢のカルマにつかう変数
    private int A_karuma;
    private int B_karuma;
    private int C_karuma;

    /// <summary>
    /// Always one past the row last loaded: addTalk reads sequence n and then stores n + 1.
    /// </summary>
    private int current_sequence = 1;
    public int people_id;

    private int all_talk_id;
    private int talk_id;
    private int talk_max;
    private int choice_id;
    private int choice_select_all_num;

    /// <summary>
    /// Length in seconds of the current line's reveal; addTalk sets it to zero to show the whole
    /// line at once.
    /// </summary>
    private float timeUntilDisplay = 0.0f;

    public bool select_window_flag;

    public Image background;

    public Sprite[] background_image = new Sprite[4];

    // タイピング演出用の変数類
    [SerializeField]
    [Range(0.001f, 1f)]
    private float intervalForCharacterDisplay = 0.05f; // 1文字の表示にかかる時間
    /// <summary>
    /// Time.time when the current line started revealing. Because it starts at 1.0 with a zero
    /// duration, no line counts as complete until Time.time exceeds 1 second.
    /// </summary>
    private float timeElapsed = 1.0f; // 文字列の表示を開始した時間
    /// <summary>
    /// Set to -1 to force Update to redraw after addTalk loads a new line, since no character count
    /// can equal it.
    /// </summary>
    private int lastUpdateCharacter = -1; // 表示中の文字数
    public string subtext = string.Empty;
    public string talk_text = string.Empty;

    ///現在のセリフが表示完了しているかを取得
    public bool IsCompleteDisplayText
    {
        // addTalk reads this to decide whether a call skips the rest of the reveal or advances to
        // the next line.
        get { return Time.time > timeElapsed + timeUntilDisplay; }
    }

    [SerializeField]
    private int stage_level;

    // Use this for initialization
    void Start()
    {
        //効果音
        sound = GetComponent<AudioSource>();

        //現在のステージレベルを取得する
        stage_level = PlayerPrefs.GetInt(idol.LEVEL, idol.defaultLevelValue);

        //各カルマゲージを始めるIDをランダムで指定
        if (stage_level < 11)
        {
            // Levels 10 and below start at talk 1. Every level above 10 falls into one of the
            // bands, so Start always ends with a nonzero talk_id.
            talk_id = 1;
        }
        if (stage_level > 10 && stage_level < 16)
        {
            // Random.Range with int arguments excludes the upper bound, so this band rolls 1 or 2.
            // Higher bands roll among 3, 4, 5, 6 and 7 start ids, each window shifted toward later
            // talks.
            all_talk_id = UnityEngine.Random.Range(1, 3);
            if (all_talk_id == 1)
            {
                talk_id = 1;
            }
            if (all_talk_id == 2)
            {
                talk_id = 4;
            }
        }
        if (stage_level > 15 && stage_level < 21)
        {
            all_talk_id = UnityEngine.Random.Range(1, 4);
            if (all_talk_id == 1)
            {
                talk_id = 4;
            }
            if (all_talk_id == 2)
            {
                talk_id = 8;
            }
            if (all_talk_id == 3)
            {
                talk_id = 13;
            }
        }
        if (stage_level > 20 && stage_level < 26)
        {
            all_talk_id = UnityEngine.Random.Range(1, 5);
            if (all_talk_id == 1)
            {
                talk_id = 8;
            }
            if (all_talk_id == 2)
            {
                talk_id = 13;
            }
            if (all_talk_id == 3)
            {
                talk_id = 18;
            }
            if (all_talk_id == 4)
            {
                talk_id = 23;
            }
        }
        if (stage_level > 25 && stage_level < 31)
        {
            all_talk_id = UnityEngine.Random.Range(1, 6);
            if (all_talk_id == 1)
            {
                talk_id = 18;
            }
            if (all_talk_id == 2)
            {
                talk_id = 23;
            }
            if (all_talk_id == 3)
            {
                talk_id = 28;
            }
            if (all_talk_id == 4)
            {
                talk_id = 33;
            }
            if (all_talk_id == 5)
            {
                talk_id = 38;
            }
        }
        if (stage_level > 30 && stage_level < 36)
        {
            all_talk_id = UnityEngine.Random.Range(1, 7);
            if (all_talk_id == 1)
            {
                talk_id = 28;
            }
            if (all_talk_id == 2)
            {
                talk_id = 33;
            }
            if (all_talk_id == 3)
            {
                talk_id = 38;
            }
            if (all_talk_id == 4)
            {
                talk_id = 43;
            }
            if (all_talk_id == 5)
            {
                talk_id = 48;
            }
            if (all_talk_id == 6)
            {
                talk_id = 53;
            }
        }
        if (stage_level > 35)
        {
            all_talk_id = UnityEngine.Random.Range(1, 8);
            Debug.Log(all_talk_id);
            if (all_talk_id == 1)
            {
                talk_id = 43;
            }
            if (all_talk_id == 2)
            {
                talk_id = 48;
            }
            if (all_talk_id == 3)
            {
                talk_id = 53;
            }
            if (all_talk_id == 4)
            {
                talk_id = 58;
            }
            if (all_talk_id == 5)
            {
                talk_id = 66;
            }
            if (all_talk_id == 6)
            {
                talk_id = 74;
            }
            if (all_talk_id == 7)
            {
                talk_id = 82;
            }
        }

        if (talk_id != 0)
        {
            sqlDB = new SqliteDatabase("story_conversation13.db");
            selectQuery = "select * from sentence where talk_id =" + talk_id;
            dataTable = sqlDB.ExecuteQuery(selectQuery);

            int image_id = 0;
            foreach (DataRow row in dataTable.Rows)
            {
                image_id = (int)row["background_id"];
            }
            // background_id is a one-based index into background_image, so the talk needs at least
            // one row with background_id between 1 and the array length.
            background.sprite = background_image[image_id - 1];

            // Reads the first row's metadata so that addTalk below has a talk_max to compare
            // against before it loads the line text.
            sqlDB = new SqliteDatabase("story_conversation13.db");
            selectQuery = "select * from sentence where talk_id =" + talk_id + " and sequence  =" + current_sequence;
            dataTable = sqlDB.ExecuteQuery(selectQuery);
            foreach (DataRow row in dataTable.Rows)
            {
                people_id = (int)row["people_id"];
                talk_max = (int)row["talk_max"];
                choice_id = (int)row["choice_id"];
                choice_select_all_num = (int)row["choice_select_all_num"];
            }
        }

        // Loads sequence 1 and starts revealing it, leaving current_sequence at 2. If
        // IsCompleteDisplayText is still false at this point, the call only zeroes
        // timeUntilDisplay.
        addTalk();
    }
    // Update is called once per frame
    void Update()
    {
        // A talk_id of 0, such as a follow-up id of 0, turns off the choice checks, though the
        // typewriter and the end check below still run.
        if (talk_id != 0)
        {
            if (current_sequence > talk_max + 1 && choice_select_all_num == 2)
            {
                current_sequence = 0;
                talk.text = String.Empty;
                // The message button stays off until SelectionWindow finishes closing after a
                // choice and re-enables it.
                messageWindow.GetComponent<Button>().enabled = false;
                selectWindow.GetComponent<Image>().enabled = true;
                A_Button2.SetActive(true);
                B_Button2.SetActive(true);

                selectQuery = "select * from choice where id = " + choice_id;
                // Uses the connection stored by the last Start or addTalk call, since Update does
                // not open its own.
                dataTable = sqlDB.ExecuteQuery(selectQuery);
                string A_talk = string.Empty;
                string B_talk = string.Empty;
                foreach (DataRow row in dataTable.Rows)
                {
                    A_talk = (string)row["A_text"];
                    B_talk = (string)row["B_text"];
                    A_after_talk_id = (int)row["A_after_talk_id"];
                    B_after_talk_id = (int)row["B_after_talk_id"];
                    A_karuma = (int)row["A_karuma"];
                    B_karuma = (int)row["B_karuma"];

                    A2.text = A_talk;
                    B2.text = B_talk;
                }
            }

            if (current_sequence > talk_max + 1 && choice_select_all_num == 3)
            {
                current_sequence = 0;
                talk.text = String.Empty;
                messageWindow.GetComponent<Button>().enabled = false;
                selectWindow.GetComponent<Image>().enabled = true;
                A_Button.SetActive(true);
                B_Button.SetActive(true);
                C_Button.SetActive(true);

                selectQuery = "select * from choice where id = " + choice_id;
                dataTable = sqlDB.ExecuteQuery(selectQuery);
                string A_talk = string.Empty;
                string B_talk = string.Empty;
                string C_talk = string.Empty;
                foreach (DataRow row in dataTable.Rows)
                {
                    A_talk = (string)row["A_text"];
                    B_talk = (string)row["B_text"];
                    C_talk = (string)row["C_text"];
                    A_after_talk_id = (int)row["A_after_talk_id"];
                    B_after_talk_id = (int)row["B_after_talk_id"];
                    C_after_talk_id = (int)row["C_after_talk_id"];
                    A_karuma = (int)row["A_karuma"];
                    B_karuma = (int)row["B_karuma"];
                    C_karuma = (int)row["C_karuma"];

                    A.text = A_talk;
                    B.text = B_talk;
                    C.text = C_talk;
                }
            }
        }

        // 時間経過重では数値は整数なので、切り捨てる！
         int displayCharacterCount = (int)(Mathf.Clamp01((Time.time - timeElapsed) / timeUntilDisplay) * subtext.Length);
        // 表示文字数が前回の表示文字数と異なる場合は表示開始
        if (displayCharacterCount != lastUpdateCharacter)
        {
            // The character count above is the elapsed fraction of the reveal times the line
            // length: 0.5 s into a 1 s reveal of 20 characters shows 10. With timeUntilDisplay at
            // 0, the division gives infinity once time has passed, and Clamp01 turns that into the
            // full length. Redrawing only when the count changes also keeps a choice's emptied
            // text empty, because a finished line keeps returning the same count.
            subtext = talk_text.Replace("○○○○", PlayerPrefs.GetString("idolName", "羊子"));
            // 文字列の一部を表示
            talk.text = subtext.Substring(0, displayCharacterCount);
            lastUpdateCharacter = displayCharacterCount;
        }

        // With no choices, the conversation ends past the last line: the episode key is cleared
        // and ToJumpMainScene runs after one second.
        if (current_sequence > talk_max + 1 && choice_select_all_num == 0)
        {
            PlayerPrefs.DeleteKey("test_episode_select");
            Invoke("ToJumpMainScene", 1.0f);
        }
    }

    //2択の時の選択肢
    public void A_Talk_Button2()
    {
        // Removes every object tagged KarmaReleaseEffect before new effects are spawned.
        KarmaReleaseEffectDestroy();

        select_window_flag = true;
        // Switches to the follow-up talk and steps current_sequence from 0 to 1, so the addTalk
        // call at the end loads that talk's first line.
        talk_id = A_after_talk_id;

        current_sequence++;

        // Subtracts the option's karma from the idol and saves the new total under idol.KARMA.
        idol.UpdateKarma(A_karuma * -1);
        PlayerPrefs.SetInt(idol.KARMA, idol.karma);
        Debug.Log("カルマゲージが" + A_karuma + "減りました");

        SummonKarmaReleaseHerat();

        // Spawns an effect only when the karma is 5, 15, 30 or 50; other values spawn nothing,
        // while the heart and the sound play on every choice.
        effectSpawner.SummonKarmaReleaseEffect(A_karuma);
        sound.PlayOneShot(sound.clip);
        A_Button2.SetActive(false);
        B_Button2.SetActive(false);

        // talk_max still holds the previous talk's value here, so the first line loads only if 1
        // is below that value plus one; the loaded row then replaces talk_max.
        addTalk();
    }
    public void B_Talk_Button2()
    {
        KarmaReleaseEffectDestroy();

        select_window_flag = true;
        talk_id = B_after_talk_id;

        current_sequence++;

        idol.UpdateKarma(B_karuma * -1);
        PlayerPrefs.SetInt(idol.KARMA, idol.karma);
        Debug.Log("カルマゲージが" + B_karuma + "減りました");

        SummonKarmaReleaseHerat();

        effectSpawner.SummonKarmaReleaseEffect(B_karuma);
        sound.PlayOneShot(sound.clip);
        A_Button2.SetActive(false);
        B_Button2.SetActive(false);

        addTalk();
    }

    //3択の時の選択肢
    public void A_Talk_Button()
    {
        KarmaReleaseEffectDestroy();

        select_window_flag = true;
        talk_id = A_after_talk_id;

        current_sequence++;

        idol.UpdateKarma(A_karuma * -1);
        PlayerPrefs.SetInt(idol.KARMA, idol.karma);
        Debug.Log("カルマゲージが" + A_karuma + "減りました");

        SummonKarmaReleaseHerat();

        effectSpawner.SummonKarmaReleaseEffect(A_karuma);
        sound.PlayOneShot(sound.clip);
        A_Button.SetActive(false);
        B_Button.SetActive(false);
        C_Button.SetActive(false);

        addTalk();
    }
    public void B_Talk_Button()
    {
        KarmaReleaseEffectDestroy();

        select_window_flag = true;
        talk_id = B_after_talk_id;

        current_sequence++;

        idol.UpdateKarma(B_karuma * -1);
        PlayerPrefs.SetInt(idol.KARMA, idol.karma);
        Debug.Log("カルマゲージが" + B_karuma + "減りました");

        SummonKarmaReleaseHerat();

        effectSpawner.SummonKarmaReleaseEffect(B_karuma);
        sound.PlayOneShot(sound.clip);
        A_Button.SetActive(false);
        B_Button.SetActive(false);
        C_Button.SetActive(false);

        addTalk();
    }
    public void C_Talk_Button()
    {
        KarmaReleaseEffectDestroy();

        select_window_flag = true;
        talk_id = C_after_talk_id;

        current_sequence++;

        idol.UpdateKarma(C_karuma * -1);
        PlayerPrefs.SetInt(idol.KARMA, idol.karma);
        Debug.Log("カルマゲージが" + C_karuma + "減りました");

        SummonKarmaReleaseHerat();

        effectSpawner.SummonKarmaReleaseEffect(C_karuma);
        sound.PlayOneShot(sound.clip);
        A_Button.SetActive(false);
        B_Button.SetActive(false);
        C_Button.SetActive(false);

        addTalk();
    }

    public void addTalk()
    {
        // While a line is still revealing, a call only zeroes timeUntilDisplay so the next Update
        // shows the line in full; a second call then advances.
        if (IsCompleteDisplayText)
        {
            // Lines are loaded while current_sequence is at most talk_max. Past that, the else
            // branch just steps the counter so Update can open the choice or end the talk.
            if (current_sequence < talk_max + 1)
            {
                sqlDB = new SqliteDatabase("story_conversation13.db");
                selectQuery = "select * from sentence where talk_id =" + talk_id + " and sequence  =" + current_sequence;
                dataTable = sqlDB.ExecuteQuery(selectQuery);
                foreach (DataRow row in dataTable.Rows)
                {
                    talk_text = (string)row["talk_text"];
                    people_id = (int)row["people_id"];
                    talk_max = (int)row["talk_max"];
                    choice_id = (int)row["choice_id"];
                    choice_select_all_num = (int)row["choice_select_all_num"];
                    subtext = talk_text.Replace("○○○○", PlayerPrefs.GetString("idolName", "羊子"));
                }
                current_sequence++;

                // Reveal time grows with length: 20 characters at the default 0.05 s take 1
                // second.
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
            timeUntilDisplay = 0;
        }
    }

    /// <summary>
    /// Saves the chosen episode number under test_episode_select and reloads the Talk scene; the
    /// end of a talk deletes this key again.
    /// </summary>
    public void selectEpisode(int episode)
    {
        PlayerPrefs.SetInt("test_episode_select", episode);
        SceneManager.LoadScene("Talk");
    }

    public void SummonKarmaReleaseHerat()
    {
        // Loads the heart particle from Resources on each call and places it at this object's
        // position and rotation.
        Instantiate(Resources.Load("Particle/KarmaReleaseHeart"), transform.position, transform.rotation);
    }

    private void ToJumpMainScene()
    {
        // Starts the fadeOut particle and loads Main in the same call.
        fadeOut.Play();
        SceneManager.LoadScene("Main");
    }

    private void KarmaReleaseEffectDestroy()
    {
        GameObject[] obj = GameObject.FindGameObjectsWithTag("KarmaReleaseEffect");
        foreach (GameObject KarmaReleaseEffect in obj)
        {
            Destroy(KarmaReleaseEffect);
        }
    }
}
