/*
 * Decides in Awake which opening to show, from the float pref named by FIRST_STARTUP. A value of
 * 0, which is also the default when the pref is unset, enables the prologue canvas and text and
 * swaps the background sprite. A value of 1 enables the spawner and main canvas, but only while
 * gameManager.isStageUp is 0. Any other value enables nothing.
 */
using UnityEngine;

public class StageController : MonoBehaviour
{
    [SerializeField] private GameObject firstTimeCanvas;
    [SerializeField] private GameObject GameManagerObject;
    [SerializeField] private Canvas canvas;
    [SerializeField] private SelectSpawner spawner;
    [SerializeField] private float defaultValue;

    public float isFirstTime;
    [SerializeField] public string FIRST_STARTUP = "isFirst";
    [SerializeField] private PrologueText prologueText;
    [SerializeField] private GameManager gameManager;
    [SerializeField] private Canvas mainCanvas;
    [SerializeField] private SpriteRenderer backGround;

    /// <summary>
    /// Runs in Awake, so it reads gameManager.isStageUp before other components' Start methods have
    /// run.
    /// </summary>
    void Awake()
    {
        defaultValue = 0;
        IsShowFirstTimeCanvas();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private float LoadIsFirstTime()
    {
        return PlayerPrefs.GetFloat(FIRST_STARTUP, defaultValue);
    }

    private void IsShowFirstTimeCanvas()
    {
        isFirstTime = LoadIsFirstTime();
        // These are exact float comparisons, so only stored values of exactly 0 or 1 match.
        if (isFirstTime == 0)
        {
            canvas.enabled = true;
            prologueText.enabled = true;
            backGround.sprite = Resources.Load<Sprite>("Texture/bg_loveho01");
        }
        else if (isFirstTime == 1 && gameManager.isStageUp == 0)
        {
            spawner.enabled = true;
            mainCanvas.enabled = true;
        }
    }
}
