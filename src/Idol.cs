/*
 * Holds the player idol's progress and keeps it in PlayerPrefs. The progress covers money, karma,
 * level, fever tickets, remaining talks, per-man sales and the invincible-mode flag. Awake loads
 * the stored values and Start loads sales and opens the SQLite database. Update then queries the
 * money needed for the current level every frame and refills tickets and talks when the timer
 * objects' counters go negative. The Update* methods clamp each value and save it right away.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class Idol:MonoBehaviour
{
	public string myName;
	public string stageName;
	[SerializeField]
	private string databaseNeededMoney;
	public long money;
	public long textlong;
	public string moneyParseText;
	public long currentMoney;
	public string currentMoneyParseText;
	public int karma;
	public long neededMoney;
	public int level;
	public int feverTicket;
	public int restTalkTimes;

	//保存用
	public string CURRENT_MONEY="currentMoney";
	public string CURRENT_MONEY_REMAINING="currentMoneyRemaining";
	public string MONEY="money";
	public string MONEY_REMAINING="moneyRemaining";
	public string KARMA="karma";
	public string LEVEL="level";
	public string FEVER_TICKET="feverTicket";
	public string REST_TALK_TIMES="restTalkTimes";
	public string IDLE_NAME="idolName";
	public string MAN="Man";
	public string IS_DICTIONARY_NEW="isDictionaryNew";
	public string REST_TICKET_ADD_TIME="restTicketAddTime";
	public string REST_TALK_ADD_TIME="restTalkAddTime";
	public string IS_INVINCIBLE_MODE="isInvincibleMode";
	public string INVINCIBLE_TIME="invincibleTime";
	//デフォ初期値
	public int defaultKarmaValue;
	public int defaultLevelValue;
	public int defaultFeverTicket;
	public int defaultRestTalkTimes;
	public int defaultDictionaryState;
	public int defaultRestInvincibleTime;
	public string defaultIdleName;
	public string defaultMoneyValue;

	[SerializeField]
	private SqliteDatabase sqlDB;
	[SerializeField]
	private DataTable dataTable;
	[SerializeField]
	private string selectQuery;
	[SerializeField]
	public int maxLevel;

	public int[] sales = new int[26];
	public int defaultSales;

	public int isDictionaryNew;

	[SerializeField]
	private GameObject TimeManagerObject;
	[SerializeField]
	private TicketTimeManager ticketTimeManager;
	[SerializeField]
	private TalkTimeManager talkTimeManager;

	[SerializeField]
	public int restTicketAddTime;
	[SerializeField]
	public int restTalkAddTime;

	public int isInvincibleMode;
	public int restInvincibleTime;

	[SerializeField]
	private InvincibleModeManager invincibleModeManager;
	[SerializeField]
	private GotNewManController gotNewManController;

	[SerializeField]
	private Text restTicketAddTimeText;
	[SerializeField]
	private Text restTalkAddTimeText;

	public double roundMagnification;

	void Awake()
	{

		//定数値の作成
		defaultKarmaValue=0;
		defaultLevelValue=1;
		defaultFeverTicket=3;
		defaultRestTalkTimes=3;
		defaultIdleName="羊子";
		defaultMoneyValue="0";
		defaultDictionaryState=0;
		// 172800 seconds is 48 hours.
		defaultRestInvincibleTime=172800;
		LoadIdleStatus();
		// The second argument is overwritten inside LoadMoney, so only the key matters.
		money=LoadMoney(MONEY,money);
		currentMoney=LoadMoney(CURRENT_MONEY,currentMoney);
		PlayerPrefs.GetString(IDLE_NAME,defaultIdleName);
		maxLevel=41;

		isInvincibleMode=PlayerPrefs.GetInt(IS_INVINCIBLE_MODE,0);
		restInvincibleTime=PlayerPrefs.GetInt(INVINCIBLE_TIME,defaultRestInvincibleTime);
	}


	void Start()
	{


		for(var i=0;i<sales.Length;i++)
		{
			// Keys are "Man0" to "Man25", one per slot of sales.
			sales[i] =PlayerPrefs.GetInt("Man"+i.ToString(),defaultSales);
		}

		// Writing the loaded values back creates the keys on a first run, with "0" from
		// defaultMoneyValue.
		SaveMoney(MONEY,money);
		SaveMoney(CURRENT_MONEY,currentMoney);
		sqlDB=new SqliteDatabase("idol6.db");

		// Roundnum 0 maps to ×1, 1 maps to ×1.5 and 2 or more maps to ×2. A negative value matches
		// none of these, so roundMagnification keeps its current value.
		if(PlayerPrefs.GetInt("Roundnum")==0)
		{
			roundMagnification=1;
		}
		if(PlayerPrefs.GetInt("Roundnum")==1)
		{
			roundMagnification=1.5;
		}
		if(PlayerPrefs.GetInt("Roundnum")>=2)
		{
			roundMagnification=2;
		}

		if(!PlayerPrefs.HasKey(IS_INVINCIBLE_MODE))
		{
			PlayerPrefs.SetInt(IS_INVINCIBLE_MODE,0);
		}
	}

	void Update()
	{
		if(SceneManager.GetActiveScene().name=="Main")
		{
			restTalkAddTimeText.text=restTalkAddTime.ToString()+"秒";
			restTicketAddTimeText.text=restTicketAddTime.ToString()+"秒";
		}
		// The query runs on every frame. If several rows match, the last one wins. If none match,
		// neededMoney keeps its previous value.
		selectQuery="select * from idols where level = "+level;

		dataTable=sqlDB.ExecuteQuery(selectQuery);
		foreach (DataRow row in dataTable.Rows)
		{
			databaseNeededMoney=(string)row["needed_money"];
			// Thousands separators are removed before parsing, so "1,500" becomes 1500.
			databaseNeededMoney=databaseNeededMoney.Replace(",",string.Empty);
			neededMoney=(long.Parse(databaseNeededMoney));

		}
		if(SceneManager.GetActiveScene().name=="Main")
		{
			// A negative counter means a recovery period has passed. The manager's timer is reset
			// to a full period and one item is granted.
			if(restTicketAddTime<0)
			{
				ticketTimeManager.restTicketTime=ticketTimeManager.recoveryTimePerTicket;
				UpdateFeverTicket(1);
			}
			if(restTalkAddTime<0)
			{
				talkTimeManager.restTalkTime=talkTimeManager.recoveryTimePerTalk;
				UpdateRestTalkCount(1);
			}

			if(PlayerPrefs.GetInt(IS_INVINCIBLE_MODE,0)==1)
			{
				// While invincible mode is stored as on, tickets are pushed up every frame, and
				// UpdateFeverTicket pins them at 100.
				UpdateFeverTicket(100);
			}
			if(restInvincibleTime<=0)
			{
				isInvincibleMode=0;
				PlayerPrefs.SetInt(IS_INVINCIBLE_MODE,isInvincibleMode);
				// Adding 3 after leaving invincible mode clamps the count from 100 back down to 3.
				UpdateFeverTicket(3);
				invincibleModeManager.restInvincibleTime=invincibleModeManager.invincibleTime;
			}
		}

	}

	public void UpdateMoney(long getMoney)
	{
		// Earnings are scaled by the round multiplier, so 500 at ×1.5 adds 750. The value is then
		// capped just below 10^17.
		money +=(long)(getMoney*roundMagnification);

		if(money>100000000000000000)
		{
			money=99999999999999999;
		}
		SaveMoney(MONEY,money);
	}

	public void UpdateCurrentMoney(double getMoney)
	{
		// Current money stops growing once the level reaches maxLevel (41).
		if(level<maxLevel)
		{
			currentMoney +=(long)(getMoney*roundMagnification);
			if(currentMoney>100000000000000000)
			{
				currentMoney=99999999999999999;
			}
			SaveMoney(CURRENT_MONEY,currentMoney);

		}
	}

	public void UpdateKarma(int addKarma)
	{
		karma +=addKarma;
		if(karma>=100)
		{
			karma=100;
		}
		if(karma<=0)
		{
			karma=0;
		}
		SaveStatus(KARMA,karma);
	}

	public void UpdateLevel()
	{
		level++;
		if(level>maxLevel)
		{
			level=maxLevel;
		}
		SaveStatus(LEVEL,level);
	}

	public void UpdateFeverTicket(int addTicket)
	{
		// The count is clamped to 0..3. While invincible mode is on, the clamp is overridden with
		// 100.
		feverTicket +=addTicket;
		if(feverTicket>=3)
		{
			feverTicket=3;
		}
		if(feverTicket<=0)
		{
			feverTicket=0;
		}
		if(isInvincibleMode==1)
		{
			feverTicket=100;
		}
		SaveStatus(FEVER_TICKET,feverTicket);
	}

	public void UpdateRestTalkCount(int addCount)
	{
		restTalkTimes +=addCount;
		if(restTalkTimes>=3)
		{
			restTalkTimes=3;
		}
		if(restTalkTimes<=0)
		{
			restTalkTimes=0;
		}
		SaveStatus(REST_TALK_TIMES,restTalkTimes);
	}

	//セーブ
	public void SaveMoney(string Moneykey,long saveMoney)
	{		
		// Unlike SaveStatus, this does not call PlayerPrefs.Save, so the write waits for the next
		// explicit or automatic flush.
		moneyParseText=saveMoney.ToString();
		PlayerPrefs.SetString(Moneykey,moneyParseText);
	}

	public void SaveStatus(string statusKey,int status)
	{
		PlayerPrefs.SetInt(statusKey,status);
		PlayerPrefs.Save();
	}

	public void ResetCurrentMoney()
	{
		currentMoney=0;
		PlayerPrefs.SetInt(CURRENT_MONEY,0);
		PlayerPrefs.SetInt(CURRENT_MONEY_REMAINING,0);
		PlayerPrefs.Save();
	}
	//ロード
	public void LoadIdleStatus()
	{
		myName=PlayerPrefs.GetString(IDLE_NAME,defaultIdleName);

		karma=PlayerPrefs.GetInt(KARMA,defaultKarmaValue);
		level=PlayerPrefs.GetInt(LEVEL,defaultLevelValue);
		restTalkTimes=PlayerPrefs.GetInt(REST_TALK_TIMES,defaultRestTalkTimes);
		feverTicket=PlayerPrefs.GetInt(FEVER_TICKET,defaultFeverTicket);
		isDictionaryNew=PlayerPrefs.GetInt(IS_DICTIONARY_NEW,defaultDictionaryState);

	}

	public long LoadMoney(string MoneyKey,long loadMoney)
	{
		// When the key is absent, defaultMoneyValue "0" is parsed.
		moneyParseText =PlayerPrefs.GetString(MoneyKey,defaultMoneyValue);
		loadMoney=long.Parse(moneyParseText);
		return loadMoney;
	}

	public void GetMan(string manName)
	{
		// Instantiated copies carry a "(Clone)" suffix, so "12(Clone)" becomes man number 12. The
		// number must be a valid index into the 26-slot sales array.
		manName=manName.Replace("(Clone)",string.Empty);
		int manNumber=int.Parse(manName);
		// The first time a man is seen, the dictionary is flagged as having new entries.
		// isGotNewMan is set to false and then true.
		if(PlayerPrefs.GetInt("NewMan"+manNumber.ToString())==0)
		{
			isDictionaryNew=1;
			PlayerPrefs.SetInt(IS_DICTIONARY_NEW,isDictionaryNew);
			PlayerPrefs.SetInt("NewMan"+manNumber.ToString(),1);
			gotNewManController.isGotNewMan=false;
			gotNewManController.isGotNewMan=true;
		}
		sales[manNumber]++;
		PlayerPrefs.SetInt("Man"+manNumber.ToString(),sales[manNumber]);
	}
}
