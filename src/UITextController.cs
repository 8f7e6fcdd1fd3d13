/*
 * Keeps one UI Text, and for some objects a badge, in step with the Idol's values, choosing its
 * behavior by the GameObject's name. Start opens idol6.db and writes the first value into the Text
 * in the Main scene. Update then refreshes the Text every frame through UpdateText and shows or
 * hides badges in Main, and always shows karma in Talk. Money and karma count toward their target
 * through DifferenceCalculation, which reads the current number back from the Text.
 */
using UnityEngine;


using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class UITextController : MonoBehaviour {
	[SerializeField]
	private enum TextType {
		LEVELTEXT,
		MONEYTEXT,
		NEXTLEVELTEXT,
		KARMATEXT,
		STAGENAMETEXT,
		RESTTALKCOUNTTEXT,
		RESTFAVERCOUNTTEXT,
	}
	[SerializeField]
	private TextType textType;

	[SerializeField]
	private Text myText;

	[SerializeField]
	private GameObject idolObject;
	[SerializeField]
	private Idol idol;

	[SerializeField]
	private string myTextName;

	[SerializeField]
	private long displayValue;
	[SerializeField]
	private long actualValue;
	[SerializeField]
	private long textlong;

	[SerializeField]
	private string idolLevel;

	[SerializeField]
	private SqliteDatabase sqlDB;
	[SerializeField]
	private string selectQuery;
	[SerializeField]
	private DataTable dataTable;

	[SerializeField]
	private FeverController feverController;

	[SerializeField]
	private List<int> dictionaryLookFlag = new List<int>();

	[SerializeField]
	private int category;


	void Start () {
		sqlDB = new SqliteDatabase( "idol6.db" );
		myTextName = gameObject.transform.name;
		if ( SceneManager.GetActiveScene().name == "Main" ) {
			switch ( myTextName ) {
			case "MoneyText":
				myText.text = idol.money.ToString();
				break;
			case "CurrentMoneyText":
				myText.text = idol.currentMoney.ToString();
				break;
			case "KarmaText":
				myText.text = idol.karma.ToString();
				break;
			// Clears the dictionary-new flag, then sets it back to 1 if any of the keys NewMan1 to
			// NewMan25 holds 1; GetInt returns 0 for a missing key, so unset keys count as not
			// new.
			case "New":
				idol.isDictionaryNew = 0;
				PlayerPrefs.SetInt( idol.IS_DICTIONARY_NEW, idol.isDictionaryNew );
				for ( int i = 1; i <= 25; i++ ) {
					dictionaryLookFlag.Add( PlayerPrefs.GetInt( "NewMan" + i.ToString() ) );
				}
				foreach ( int i in dictionaryLookFlag ) {
					if ( i==1 ) {
						idol.isDictionaryNew = 1;
						PlayerPrefs.SetInt( idol.IS_DICTIONARY_NEW , idol.isDictionaryNew );
					}
				}
				break;
			case "RestFaverCount":
				myText.text = idol.feverTicket.ToString();
				break;
			}
		}
		if ( SceneManager.GetActiveScene().name == "Talk" ) {
			myText.text = idol.karma.ToString();
		}
		displayValue = 0;
		actualValue = 0;
	}
	
	void Update () {
		if ( SceneManager.GetActiveScene().name == "Main" ) {
			UpdateText();
			if ( gameObject.transform.name == "RestFaverCount" ) {
				FeverAndTalkBadgeActivity( idol.feverTicket );
			}
			if ( gameObject.transform.name == "RestTalkCount" ) {
				FeverAndTalkBadgeActivity( idol.restTalkTimes );
			}
			if ( gameObject.transform.name == "New" ) {
				DictionaryBadgeActivity( idol.isDictionaryNew );
			}
		}
		if ( SceneManager.GetActiveScene().name == "Talk" ) {
			myText.text = idol.karma.ToString();
		}
	}

	private void UpdateText() {

		switch ( myTextName ) {
		case "LevelText":
			myText.text = idol.level.ToString();
			break;
			
		// DifferenceCalculation parses the Text, so the Text must already hold a number; Start
		// writes one for MoneyText, CurrentMoneyText and KarmaText.
		case "MoneyText":
			actualValue = idol.money;
			displayValue = DifferenceCalculation( displayValue , actualValue );

			myText.text = string.Format( "{0:#,0}" , displayValue );
			break;
			// 資金
			
		case "CurrentMoneyText":
			actualValue = idol.currentMoney;
			// At max level the Text is emptied and DifferenceCalculation is skipped, which also
			// keeps it from parsing the empty Text.
			if ( idol.level < idol.maxLevel ) {
				displayValue = DifferenceCalculation( displayValue , actualValue );
				myText.text = string.Format( "{0:#,0}" , displayValue );
			} else {
				myText.text = string.Empty;
			}
			break;
			
		case "NextLevelText":
			// Queries the idols row for the current level on every frame; if several rows match,
			// the last one wins, and at max level the Text keeps what it last showed.
			sqlDB = new SqliteDatabase( "idol6.db" );
			idolLevel = idol.level.ToString();
			selectQuery = "select * from idols where level = " + idolLevel;
			dataTable = sqlDB.ExecuteQuery( selectQuery );
			foreach ( DataRow dataRow in dataTable.Rows ) {
				if ( idol.level < idol.maxLevel ) {
					myText.text = (string)dataRow["needed_money"];
				}
			}
			break;
			// 次のレベルに必要な資金
			
		case "KarmaText":
			actualValue = idol.karma;
			displayValue = (int)DifferenceCalculation( displayValue , actualValue );
			myText.text = displayValue.ToString();
			break;
			// 徳
			
		case "StageName":
			idolLevel = idol.level.ToString();
			selectQuery = "select * from stages where idol_level = " + idolLevel;
			dataTable = sqlDB.ExecuteQuery( selectQuery );
			foreach ( DataRow dataRow in dataTable.Rows ) {
				if ( idol.level < idol.maxLevel ) {
					myText.text = (string)dataRow["name"];
				}
			}
			break;
			
		case "RestTalkCount":
			myText.text = idol.restTalkTimes.ToString();
			break;

		case "RestFaverCount":
			// A ticket count of exactly 100 is shown as the infinity sign.
			if ( idol.feverTicket == 100 ) {
				myText.text = "∞";
			} else {
				myText.text = idol.feverTicket.ToString();
			}
			break;

		case "SlashText":
			if ( idol.level > 40 ) {
				myText.text = string.Empty;
			}
			break;
		}
	}
	
	/// <summary>
	/// Moves the value a tenth of the way toward actValue, rounded up so it always reaches it. The
	/// dispValue argument is replaced by the number parsed from the comma-stripped Text. Example:
	/// Text 0 and target 1000 give 100, then 190; Text 105 and target 100 give 104.
	/// </summary>
	private long DifferenceCalculation( long dispValue , long actValue ) {
		myText.text = myText.text.Replace( "," , string.Empty );
		dispValue = long.Parse( myText.text );
		if ( dispValue < actValue ) {
			dispValue += (long)System.Math.Ceiling( ( actValue - dispValue ) * 0.1f );
		} else {
			dispValue += ( -1L * (long)System.Math.Ceiling( System.Math.Abs( ( actValue - dispValue ) * 0.1f ) ) );
		}
		return dispValue;
	}

	/// <summary>
	/// Outside fever, hides this Text and its parent's Image when the count is 0 and shows them
	/// otherwise; during fever both stay as they were. The parent must carry an Image.
	/// </summary>
	private void FeverAndTalkBadgeActivity( int value ) {
		if ( !feverController.isFever ) {
			if ( value == 0 ) {
				gameObject.transform.GetComponent<Text>().enabled = false;
				gameObject.transform.parent.gameObject.GetComponent<Image>().enabled = false;
			} else {
				gameObject.transform.GetComponent<Text>().enabled = true;
				gameObject.transform.parent.gameObject.GetComponent<Image>().enabled = true;
			}
		}
	}

	private void DictionaryBadgeActivity( int value ) {
		if ( !feverController.isFever ) {
			if ( value == 1 ) {
				gameObject.transform.GetComponent<Text>().enabled = true;
				gameObject.transform.parent.gameObject.GetComponent<Image>().enabled = true;
			} else {
				gameObject.transform.GetComponent<Text>().enabled = false;
				gameObject.transform.parent.gameObject.GetComponent<Image>().enabled = false;
			}
		}
	}
}
