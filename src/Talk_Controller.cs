/*
 * Plays a conversation driven by a database. Start picks a starting talk id from the saved stage
 * level and sets the background, and Update reads the row for talk_id and current_sequence from
 * SQLite every frame to show its text. When current_sequence passes talk_max, Update opens a two-
 * or three-option choice read from the choice table, or loads the Main scene when the row has no
 * choices. The button handlers apply the chosen option's karma, switch talk_id to its follow-up
 * and restart at sequence 1 through addTalk, while select_window_flag tells SelectionWindow to
 * close.
 */
using UnityEngine;
using System.Data;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;

public class Talk_Controller : MonoBehaviour {
    [SerializeField]
    private GameObject GameManagerObject;
    [SerializeField]
    private GameObject idolObject;
    [SerializeField]
    private GameManager gameManager;
    [SerializeField]
    private Idol idol;
    private AudioSource sound;

    public GameObject messageWindow;
    public GameObject selectWindow;
    public GameObject A_Button2;
    public GameObject B_Button2;
    public GameObject A_Button;
    public GameObject B_Button;
    public GameObject C_Button;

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
    /// Sequence number of the sentence row being shown. The choice branches reset it to 0, and
    /// addTalk moves it back to 1 for the follow-up talk.
    /// </summary>
    private int current_sequence = 1;
    public int people_id;

    private int all_talk_id;
    private int talk_id;
    private int talk_max;
    private int choice_id;
    private int choice_select_all_num;

    /// <summary>
    /// Set by the choice handlers and cleared by SelectionWindow once its shrink animation
    /// finishes.
    /// </summary>
    public bool select_window_flag;

    public Image background;

    /// <summary>
    /// Indexed by background_id minus one, so background_id values must run from 1 to the array
    /// length.
    /// </summary>
    public Sprite[] background_image = new Sprite[4];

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
        if (stage_level < 5)
        {
            // Levels below 5 always start at talk 1. Each later band of levels adds more start
            // ids, and a level above 40 matches no band, which leaves talk_id at 0.
            talk_id = 1;
        }
        if (stage_level > 4 && stage_level < 10)
        {
            // Random.Range with int arguments excludes the upper bound, so this rolls 1 or 2; the
            // later bands roll 1 to 4, 6, 9, 12 and 16.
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
        if (stage_level > 9 && stage_level < 15)
        {
            all_talk_id = UnityEngine.Random.Range(1, 5);
            if (all_talk_id == 1)
            {
                talk_id = 1;
            }
            if (all_talk_id == 2)
            {
                talk_id = 4;
            }
            if (all_talk_id == 3)
            {
                talk_id = 8;
            }
            if (all_talk_id == 4)
            {
                talk_id = 13;
            }
        }
        if (stage_level > 14 && stage_level < 20)
        {
            all_talk_id = UnityEngine.Random.Range(1, 7);
            if (all_talk_id == 1)
            {
                talk_id = 1;
            }
            if (all_talk_id == 2)
            {
                talk_id = 4;
            }
            if (all_talk_id == 3)
            {
                talk_id = 8;
            }
            if (all_talk_id == 4)
            {
                talk_id = 13;
            }
            if (all_talk_id == 5)
            {
                talk_id = 18;
            }
            if (all_talk_id == 6)
            {
                talk_id = 23;
            }
        }
        if (stage_level > 19 && stage_level < 25)
        {
            all_talk_id = UnityEngine.Random.Range(1, 10);
            if (all_talk_id == 1)
            {
                talk_id = 1;
            }
            if (all_talk_id == 2)
            {
                talk_id = 4;
            }
            if (all_talk_id == 3)
            {
                talk_id = 8;
            }
            if (all_talk_id == 4)
            {
                talk_id = 13;
            }
            if (all_talk_id == 5)
            {
                talk_id = 18;
            }
            if (all_talk_id == 6)
            {
                talk_id = 23;
            }
            if (all_talk_id == 7)
            {
                talk_id = 28;
            }
            if (all_talk_id == 8)
            {
                talk_id = 33;
            }
            if (all_talk_id == 9)
            {
                talk_id = 38;
            }
        }
        if (stage_level > 24 && stage_level < 30)
        {
            all_talk_id = UnityEngine.Random.Range(1, 13);
            if (all_talk_id == 1)
            {
                talk_id = 1;
            }
            if (all_talk_id == 2)
            {
                talk_id = 4;
            }
            if (all_talk_id == 3)
            {
                talk_id = 8;
            }
            if (all_talk_id == 4)
            {
                talk_id = 13;
            }
            if (all_talk_id == 5)
            {
                talk_id = 18;
            }
            if (all_talk_id == 6)
            {
                talk_id = 23;
            }
            if (all_talk_id == 7)
            {
                talk_id = 28;
            }
            if (all_talk_id == 8)
            {
                talk_id = 33;
            }
            if (all_talk_id == 9)
            {
                talk_id = 38;
            }
            if (all_talk_id == 10)
            {
                talk_id = 43;
            }
            if (all_talk_id == 11)
            {
                talk_id = 48;
            }
            if (all_talk_id == 12)
            {
                talk_id = 53;
            }
        }
        if (stage_level > 29 && stage_level < 41)
        {
            // Levels 30 to 40 roll 1 to 16, which adds the start ids 58, 66, 74 and 82 to the
            // earlier ones.
            all_talk_id = UnityEngine.Random.Range(1, 17);
            Debug.Log(all_talk_id);
            if (all_talk_id == 1)
            {
                talk_id = 1;
            }
            if (all_talk_id == 2)
            {
                talk_id = 4;
            }
            if (all_talk_id == 3)
            {
                talk_id = 8;
            }
            if (all_talk_id == 4)
            {
                talk_id = 13;
            }
            if (all_talk_id == 5)
            {
                talk_id = 18;
            }
            if (all_talk_id == 6)
            {
                talk_id = 23;
            }
            if (all_talk_id == 7)
            {
                talk_id = 28;
            }
            if (all_talk_id == 8)
            {
                talk_id = 33;
            }
            if (all_talk_id == 9)
            {
                talk_id = 38;
            }
            if (all_talk_id == 10)
            {
                talk_id = 43;
            }
            if (all_talk_id == 11)
            {
                talk_id = 48;
            }
            if (all_talk_id == 12)
            {
                talk_id = 53;
            }
            if (all_talk_id == 13)
            {
                talk_id = 58;
            }
            if (all_talk_id == 14)
            {
                talk_id = 66;
            }
            if (all_talk_id == 15)
            {
                talk_id = 74;
            }
            if (all_talk_id == 16)
            {
                talk_id = 82;
            }
        }

        // The background comes from the last row of this talk; with background_id 2,
        // background_image[1] is shown. The talk must have at least one row so that image_id gets
        // set.
        sqlDB = new SqliteDatabase("story_conversation4.db");
        selectQuery = "select * from sentence where talk_id =" + talk_id;
        dataTable = sqlDB.ExecuteQuery(selectQuery);
        int image_id = 0;
        foreach (DataRow row in dataTable.Rows)
        {
            image_id = (int)row["background_id"];
        }
        background.sprite = background_image[image_id - 1];
    }
    // Update is called once per frame
    void Update()
    {
        // Runs every frame, creating a new SqliteDatabase object and querying the current row
        // again, so text and metadata always follow the latest talk_id and current_sequence.
        sqlDB = new SqliteDatabase("story_conversation4.db");
        selectQuery = "select * from sentence where talk_id =" + talk_id + " and sequence  =" + current_sequence;
        dataTable = sqlDB.ExecuteQuery(selectQuery);
        string talk_text = string.Empty;
        foreach (DataRow row in dataTable.Rows)
        {
            // If several rows match, the last one wins; if none match, the fields keep their
            // previous values and the text stays unchanged.
            talk_text = (string)row["talk_text"];
            people_id = (int)row["people_id"];
            talk_max = (int)row["talk_max"];
            choice_id = (int)row["choice_id"];
            choice_select_all_num = (int)row["choice_select_all_num"];
            // Replaces the placeholder in the text with a fixed name.
            talk.text = talk_text.Replace("○○○○", "羊子");
        }

        // Fires once the sequence is past the talk's last line. Resetting current_sequence to 0
        // stops this branch from firing again next frame, as long as talk_max is at least 0.
        if (current_sequence > talk_max && choice_select_all_num == 2)
        {
            current_sequence = 0;
            talk.text = string.Empty;
            // The message window button is turned off so the dialogue cannot advance while a
            // choice is pending; the handlers turn it back on.
            messageWindow.GetComponent<Button>().enabled = false;
            selectWindow.SetActive(true);
            A_Button2.SetActive(true);
            B_Button2.SetActive(true);

            // Reuses the connection opened earlier in this frame. The choice row supplies each
            // option's text, follow-up talk id and karma cost.
            selectQuery = "select * from choice where id = " + choice_id;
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

        if (current_sequence > talk_max && choice_select_all_num == 3)
        {
            current_sequence = 0;
            talk.text = string.Empty;
            messageWindow.GetComponent<Button>().enabled = false;
            selectWindow.SetActive(true);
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

        // A talk with no choices ends the conversation by loading the Main scene.
        if (current_sequence > talk_max && choice_select_all_num == 0)
        {
            SceneManager.LoadScene("Main");
        }
    }

    //2択の時の選択肢
    public void A_Talk_Button2()
    {
        // Raising the flag makes SelectionWindow shrink and close the window.
        select_window_flag = true;

        // Switches to the follow-up talk; addTalk moves current_sequence from 0 to 1 so the next
        // Update shows the first line.
        talk_id = A_after_talk_id;
        addTalk();
        // Subtracts the chosen karma value from the idol's karma and saves the result under
        // idol.KARMA.
        idol.UpdateKarma(A_karuma * -1);
        PlayerPrefs.SetInt(idol.KARMA, idol.karma);
        Debug.Log("カルマゲージが" + A_karuma + "減りました");

        // The sound plays only when the chosen option carries strictly more karma than the other.
        // With A at 15 and B at 5, choosing A plays it; a tie plays nothing.
        if (A_karuma > B_karuma) sound.PlayOneShot(sound.clip);

        messageWindow.GetComponent<Button>().enabled = true;
        A_Button2.SetActive(false);
        B_Button2.SetActive(false);
    }
    /// <summary>
    /// Same steps as A_Talk_Button2, using option B's follow-up id and karma.
    /// </summary>
    public void B_Talk_Button2()
    {
        select_window_flag = true;

        talk_id = B_after_talk_id;
        addTalk();
        idol.UpdateKarma(B_karuma * -1);
        PlayerPrefs.SetInt(idol.KARMA, idol.karma);
        Debug.Log("カルマゲージが" + B_karuma + "減りました");

        if (A_karuma < B_karuma) sound.PlayOneShot(sound.clip);

        messageWindow.GetComponent<Button>().enabled = true;
        A_Button2.SetActive(false);
        B_Button2.SetActive(false);
    }

    //3択の時の選択肢
    public void A_Talk_Button()
    {
        select_window_flag = true;

        talk_id = A_after_talk_id;
        addTalk();
        idol.UpdateKarma(A_karuma * -1);
        PlayerPrefs.SetInt(idol.KARMA, idol.karma);
        Debug.Log("カルマゲージが" + A_karuma + "減りました");

        // In the three-way case the choice must beat both others strictly, so with A 30, B 30 and
        // C 5, neither A nor B plays the sound.
        if (A_karuma > B_karuma && A_karuma > C_karuma) sound.PlayOneShot(sound.clip);

        messageWindow.GetComponent<Button>().enabled = true;
        A_Button.SetActive(false);
        B_Button.SetActive(false);
        C_Button.SetActive(false);
    }
    public void B_Talk_Button()
    {
        select_window_flag = true;

        talk_id = B_after_talk_id;
        addTalk();
        idol.UpdateKarma(B_karuma * -1);
        PlayerPrefs.SetInt(idol.KARMA, idol.karma);
        Debug.Log("カルマゲージが" + B_karuma + "減りました");

        if (B_karuma > A_karuma && B_karuma > C_karuma) sound.PlayOneShot(sound.clip);

        messageWindow.GetComponent<Button>().enabled = true;
        A_Button.SetActive(false);
        B_Button.SetActive(false);
        C_Button.SetActive(false);
    }
    public void C_Talk_Button()
    {
        select_window_flag = true;

        talk_id = C_after_talk_id;
        addTalk();
        idol.UpdateKarma(C_karuma * -1);
        PlayerPrefs.SetInt(idol.KARMA, idol.karma);
        Debug.Log("カルマゲージが" + C_karuma + "減りました");

        if (C_karuma > A_karuma && C_karuma > B_karuma) sound.PlayOneShot(sound.clip);

        messageWindow.GetComponent<Button>().enabled = true;
        A_Button.SetActive(false);
        B_Button.SetActive(false);
        C_Button.SetActive(false);
    }

    /// <summary>
    /// Advances one line, and Update picks up the new sequence on the following frame. Once the
    /// sequence exceeds talk_max, the choice or the scene change follows.
    /// </summary>
    public void addTalk()
    {
        current_sequence += 1;
    }
}
