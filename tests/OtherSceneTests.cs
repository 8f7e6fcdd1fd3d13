/*
 * Each test reaches a scene as a player would, from Main through its buttons, or else starts
 * Scenario straight from Saved values. It then steps the dialogue by tapping MessageWindow and
 * reads the shown line, speaker and images. Lines type out letter by letter: the first tap on a
 * row completes its line and the second moves on, so the loops tap twice per row. Ending choices
 * and speaker ids are set by calling Scenario_Controller directly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>What the Talk, Scenario, Config and Dictionary scenes do, played through the player's commands.</summary>
public class OtherSceneTests : Play
{
	/// <summary>
	/// Talk writes to TalkText, and every other scene read here writes to ScenarioText.
	/// </summary>
	static string Line { get { return Find<Text>(Engine.ActiveScene == "Talk" ? "TalkText" : "ScenarioText").text; } }
	static string Speaker { get { return Find<Text>("CharacterName").text; } }
	/// <summary>
	/// Reads an Image's enabled flag, so a hidden portrait or window reads false while its object
	/// still exists.
	/// </summary>
	static bool ImageShown(string name) { return Find<Image>(name).enabled; }

	/// <summary>A returning player at Main long enough for the scripts' one-second start-up guard on typed text.</summary>
	void AtMain(params object[] keysAndValues)
	{
		Returning(keysAndValues);
		Start("Main");
		Do("wait 1.1");
	}

	[Fact]
	public void ATalkSpendsAChanceAndItsChoiceLowersKarma()
	{
		AtMain("restTalkTimes", 2, "karma", 40);
		Do("tap TalkButton", "wait 0.1");
		Assert.Equal("Talk", Engine.ActiveScene);
		// Entering Talk spends one of the two chances at once.
		Assert.Equal(1, PlayerPrefs.GetInt("restTalkTimes"));
		Do("wait 0.1");
		// Mid-typing, the line is a non-empty prefix shorter than the full text.
		Assert.True(Line.Length > 0 && Line.Length < "Hey, do you have a minute? (talk 1)".Length);
		Do("tap MessageWindow");
		Assert.Equal("Hey, do you have a minute? (talk 1)", Line);
		Assert.Equal("羊子", Speaker);
		// The first of these taps advances to the next row, and the second completes its line.
		Do("tap MessageWindow", "tap MessageWindow");
		Assert.Equal("Sure. What is it, 羊子?", Line);
		Assert.Equal("あなた", Speaker);
		Do("tap MessageWindow", "tap MessageWindow", "tap MessageWindow", "wait 0.5");
		Assert.Equal("Let us rest today.", Find<Text>("B_Button2").text);
		// The choice takes 15 karma, from 40 to 25, matching the KarmaReleaseEffect_15 effect.
		Do("tap B_Button2", "wait 0.5");
		Assert.Equal(25, PlayerPrefs.GetInt("karma"));
		Assert.Equal("25", Find<Text>("KarmaText").text);
		Assert.Contains("[audio] KarmaRelease", Printed());
		Assert.NotNull(GameObject.Find("KarmaReleaseEffect_15(Clone)"));
		Do("wait 1.5");
		Assert.Equal(1f, Find<SpriteRenderer>("FirstDigits").color.a);
		Do("tap MessageWindow", "tap MessageWindow", "tap MessageWindow", "tap MessageWindow", "wait 1.2");
		Assert.Equal("Main", Engine.ActiveScene);
		// Back in Main, Idol.karma reads the saved 25.
		Assert.Equal(25, Idol.karma);
	}

	[Fact]
	public void TalkBandsFollowTheLevel()
	{
		// Each case pairs a level with the talk numbers it may draw; level 12, for instance, draws
		// talk 1 or talk 4.
		foreach (var band in new[] { (1, new[] { 1 }), (12, new[] { 1, 4 }), (38, new[] { 43, 48, 53, 58, 66, 74, 82 }) })
		{
			Fresh();
			AtMain("level", band.Item1, "isKarmaCaution", 1);
			Do("tap TalkButton", "wait 0.1", "tap MessageWindow");
			// The number sits at the end of the line, so "(talk 4)" gives 4.
			int talk = int.Parse(Line.Split("(talk ")[1].TrimEnd(')'));
			Assert.Contains(talk, band.Item2);
		}
	}

	[Fact]
	public void AScenarioTypesItsLinesWithNamesPortraitsAndMusic()
	{
		// 1,000 money at the starting level is enough for a level-up, whose jump window opens
		// about 4 s later.
		AtMain("currentMoney", "1000");
		Do("wait 4", "tap ScenarioJumpYesButton", "wait 0.6");
		Assert.Equal(1, Find<Scenario_Controller>("ScenarioController").scenario_id);
		Assert.Contains("[audio] BGM2", Printed());
		Assert.True(Find<ParticleSystem>("FadeInBlack").isPlaying);
		Assert.Equal("Texture/BackGround/1", Find<Image>("BackGround").sprite.name);
		Assert.True(ImageShown("Monologue"));
		Assert.False(ImageShown("NameWindow"));
		Assert.NotEqual("Chapter 1. 羊子 walked onto the stage once more.", Line);
		Do("tap MessageWindow");
		Assert.Equal("Chapter 1. 羊子 walked onto the stage once more.", Line);
		Do("tap MessageWindow", "tap MessageWindow");
		Assert.Equal("木村 翔太", Speaker);
		// A speaker on each side hides the main portrait.
		Assert.True(ImageShown("SpeakerLeft") && ImageShown("SpeakerRight") && !ImageShown("SpeakerMain"));
		Assert.Equal("Texture/Character/Chara21", Find<Image>("SpeakerRight").sprite.name);
		Do("tap MessageWindow", "tap MessageWindow");
		Assert.Equal("羊子", Speaker);
		Do("tap MessageWindow", "tap MessageWindow", "tap MessageWindow", "wait 1.2");
		Assert.Equal("Main", Engine.ActiveScene);
	}

	[Fact]
	public void LevelFortyOneLeadsThroughScenarioFortyToTheEnding()
	{
		// At level 40, 1,600,000 money leads into scenario 40 without a tap on the jump window.
		AtMain("level", 40, "currentMoney", "1600000");
		Do("wait 4.2");
		Assert.Equal("Scenario", Engine.ActiveScene);
		Assert.Equal(40, Find<Scenario_Controller>("ScenarioController").scenario_id);
		for (int row = 1; row <= 4; row++) Do("tap MessageWindow", "tap MessageWindow");
		Do("wait 1.5");
		// The ending choice is found in the trimmed screen dump, which checks both its label and
		// that it is a button.
		Assert.Equal("EndingYesButton: \"Yes\" [button]", Screen().Split('\n').Select(l => l.Trim()).First(l => l.StartsWith("EndingYesButton")));
		Do("tap EndingYesButton", "wait 0.6");
		Assert.Equal(1, PlayerPrefs.GetInt("Roundnum"));
		Assert.Equal(1, PlayerPrefs.GetInt("Ending1"));
		Assert.Equal(41, Find<Scenario_Controller>("ScenarioController").scenario_id);
		for (int row = 1; row <= 11; row++) Do("tap MessageWindow", "tap MessageWindow");
		Do("wait 1");
		// After row 11, a panel covers the screen and MessageWindow is gone for several seconds.
		Assert.True(ImageShown("Panel"));
		Assert.Null(GameObject.Find("MessageWindow"));
		Do("wait 7");
		Assert.NotNull(GameObject.Find("MessageWindow"));
		for (int row = 13; row <= 14; row++) Do("tap MessageWindow", "tap MessageWindow");
		Do("wait 4");
		Assert.True(Find<ParticleSystem>("FinEffect").isPlaying);
		Do("wait 8");
		Assert.Equal("Main", Engine.ActiveScene);
		Assert.True(GameObject.Find("ToNextRoundButton").activeSelf);
	}

	[Fact]
	public void EachEndingDecisionAdvancesTheRoundOnce()
	{
		Saved("level", 41);
		Start("Scenario");
		var controller = Find<Scenario_Controller>("ScenarioController");
		// Rounds go 1, 2, 3 and then stay at 3, and each call sets that round's Ending flag.
		foreach (var step in new[] { (1, "Ending1"), (2, "Ending2"), (3, "Ending3"), (3, "Ending3") })
		{
			controller.NotLoadEnding();
			Assert.Equal(step.Item1, PlayerPrefs.GetInt("Roundnum"));
			Assert.Equal(1, PlayerPrefs.GetInt(step.Item2));
		}

		Fresh();
		Saved("level", 41, "Roundnum", 1);
		Start("Scenario");
		Do("wait 0.1");
		Find<Scenario_Controller>("ScenarioController").LoadEnding();
		Do("wait 1");
		Assert.Equal("Scenario", Engine.ActiveScene);
		// Scenario 41 came with Roundnum 0, and here Roundnum 1 gives 42.
		Assert.Equal(42, Find<Scenario_Controller>("ScenarioController").scenario_id);
		Assert.True(ImageShown("Panel"));
	}

	[Fact]
	public void SpeakerNamesFollowTheirIds()
	{
		Saved("idolName", "Hana", "level", 2);
		Start("Scenario");
		Do("wait 0.1");
		var controller = Find<Scenario_Controller>("ScenarioController");
		// Ids 21 and 47 give the same name with and without a space, ids 52 and 60 give the same
		// name, and id 5 gives the saved idolName.
		foreach (var speaker in new[] { (5, "Hana"), (21, "木村 翔太"), (25, "秋穂"), (30, "里奈"), (38, "あなた"), (47, "木村翔太"), (52, "記者1"), (60, "記者1") })
		{
			controller.speaker_main_id = speaker.Item1;
			Do("wait 0.02");
			Assert.Equal(speaker.Item2, Speaker);
		}
		// Id 1 gives no name and hides the name window.
		controller.speaker_main_id = 1;
		Do("wait 0.02");
		Assert.Equal(string.Empty, Speaker);
		Assert.False(ImageShown("NameWindow"));
	}

	[Fact]
	public void ConfigTogglesSoundAndNoticesAndRenames()
	{
		AtMain();
		Do("tap ConfigButton", "wait 0.1", "tap BGMOffButton");
		Assert.Equal(0f, AudioListener.volume);
		// BGMMute is a float, read here with a default of 1, so a key that was never saved would
		// fail the check.
		Assert.Equal(0f, PlayerPrefs.GetFloat("BGMMute", 1f));
		Assert.Equal("Texture/WindowUI/btn_on_off@2x", Find<Image>("BGMOnButton").sprite.name);
		Do("tap BGMOnButton", "tap SEOffButton");
		Assert.Equal(1f, AudioListener.volume);
		// SE mute is saved as an int, unlike BGMMute.
		Assert.Equal(1, PlayerPrefs.GetInt("SEMute"));
		Do("tap SEOnButton", "tap NoticeOffButton");
		Assert.Equal(0, PlayerPrefs.GetInt("SEMute"));
		Assert.Equal(0, PlayerPrefs.GetInt("isStopNotification", 1));
		Assert.Equal("Texture/WindowUI/btn_off_on@2x", Find<Image>("NoticeOffButton").sprite.name);
		Do("tap RenameButton", "wait 1", "type Mika", "tap RenameDecideButton", "wait 1.5");
		Assert.Equal("Mika", PlayerPrefs.GetString("idolName"));
		Assert.Null(GameObject.Find("UpdateNameWindowCanvas"));
		Do("tap BackButton", "wait 1");
		Assert.Equal("Main", Engine.ActiveScene);
		Printed();
		Do("tap ConfigButton", "wait 0.1");
		// With notices off, leaving Main for Config schedules no reminder.
		Assert.DoesNotContain("おじさんがいっぱいかも", Printed());
	}

	[Fact]
	public void TheDictionaryReplaysOnlyASeenScenario()
	{
		AtMain("Scenario3", 1);
		// ScenarioButton4 leaves Dictionary unchanged, while the seeded Scenario3 flag lets button
		// 3 replay.
		Do("tap DictionaryButton", "wait 0.1", "tap ScenarioButton4", "wait 0.1");
		Assert.Equal("Dictionary", Engine.ActiveScene);
		Do("tap ScenarioButton3", "wait 0.1");
		Assert.Equal("Scenario", Engine.ActiveScene);
		Assert.Equal(3, Find<Scenario_Controller>("ScenarioController").scenario_id);
		for (int row = 1; row <= 4; row++) Do("wait 6", "tap MessageWindow");
		Do("wait 1.2");
		// A replay started from the dictionary returns there rather than to Main.
		Assert.Equal("Dictionary", Engine.ActiveScene);
		Do("tap BackButton", "wait 0.1");
		Assert.Equal("Main", Engine.ActiveScene);
	}
}
