/*
 * Each test seeds saved values with Returning, starts a scene, feeds the player's text commands to
 * Do (tap, press, release, wait, type, key, answer, pause, resume), and then checks Idol's
 * statics, PlayerPrefs, which canvases are shown, and the lines the stubs print. The waits are
 * sized around the game's timers: five-second spawns, a jump window some four seconds after a
 * level-up, and fades of about a second. Changing one of those timers therefore means retuning the
 * waits here. A method that plays several cases calls Fresh before it seeds the next one.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>What the Title and Main scenes do, played through the player's commands.</summary>
public class MainSceneTests : Play
{
	/// <summary>
	/// Reads the enabled flag of the named object's Canvas, so it tells a hidden canvas from a
	/// shown one; for a canvas that is destroyed, the tests check that GameObject.Find returns null
	/// instead.
	/// </summary>
	static bool Shown(string canvas) { return GameObject.Find(canvas).GetComponent<Canvas>().enabled; }

	[Fact]
	public void TitleLoadsMainBehindTheLoadingSweep()
	{
		Start();
		// One second in, Title is still active but ToJumpCollider exists; Main is active by the
		// four-second mark.
		Do("tap StartButton", "wait 1");
		Assert.Equal("Title", Engine.ActiveScene);
		Assert.NotNull(GameObject.Find("ToJumpCollider"));
		Do("wait 3");
		Assert.Equal("Main", Engine.ActiveScene);
		Assert.Contains("90%", Printed());
	}

	[Fact]
	public void FirstLaunchRunsPrologueTutorialAndNameInput()
	{
		Start("Main");
		// Holding SubTitleScrool for 2.5 s and then waiting 10 s carries the prologue through to
		// tutorial page 1.
		Do("wait 0.1", "press SubTitleScrool", "wait 2.5", "release SubTitleScrool", "wait 10");
		var tutorial = Find<TutorialImageController>("GameManager");
		Assert.Equal(1, tutorial.currentPage);
		// Page 1 takes two canvas taps, and page 2 moves on here through a tap on TutorialMan.
		Do("tap TutorialCanvas", "tap TutorialCanvas");
		Assert.Equal(2, tutorial.currentPage);
		Do("tap TutorialMan", "wait 0.1");
		Assert.Equal(3, tutorial.currentPage);
		Do("tap TutorialCanvas", "tap TutorialCanvas", "tap TutorialCanvas", "tap TutorialCanvas", "wait 1");
		Assert.True(Shown("NameInputCanvas"));
		Do("tap NameNoButton");
		Assert.Equal("そんなこと言わずに頼むよ\n な？　な？", Find<Text>("NoticeText").text);
		// Typing saves idolName before any decide button is pressed, and typing a lone space
		// removes the key again.
		Do("type Hana");
		Assert.Equal("Hana", PlayerPrefs.GetString("idolName"));
		Do("type  ");
		Assert.False(PlayerPrefs.HasKey("idolName"));
		Do("tap NameDecideButton", "wait 1.2");
		// Deciding the name starts play with 500 in both money totals and the first man on screen.
		Assert.Equal(500, Idol.money);
		Assert.Equal(500, Idol.currentMoney);
		Assert.Equal(1, Men);
		Assert.True(Shown("MainCanvas"));
		Assert.Null(GameObject.Find("NameInputCanvas"));
		// Reads the file itself rather than the in-memory values, so isFirst must already have
		// been written as the float 1.
		Assert.Contains("float isFirst = 1", System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")));
	}

	[Fact]
	public void MenArriveEveryFiveSecondsAndThoseEarnedAwayOnLoad()
	{
		Returning();
		Start("Main");
		// No man appears by 4 s, one by 5.5 s, and a second 5 s after that.
		Do("wait 4");
		Assert.Equal(0, Men);
		Do("wait 1.5");
		Assert.Equal(1, Men);
		Do("wait 5");
		Assert.Equal(2, Men);

		Fresh();
		// Ago takes hours: 0.01 h is 36 s, which holds 7 whole 5 s periods with 1 s over, and that
		// 1 s is less than the 5 s left, so no eighth man comes.
		Returning("closedTime", Ago(0.01), "restSpawnTime", 5);
		Start("Main");
		Do("wait 0.6");
		Assert.Equal(7, Men);

		// 37 s away with 1 s left: 7 whole periods, and the 2 s more than the 1 s left earn one more.
		Fresh();
		Returning("closedTime", Ago(37.8 / 3600), "restSpawnTime", 1);
		Start("Main");
		Do("wait 0.6");
		Assert.Equal(8, Men);
	}

	[Fact]
	public void TappingAManPaysMoneyAndKarmaAndCountsHim()
	{
		Returning("level", 10);
		Start("Main");
		Do("wait 5.5");
		// A man's object is named after his prefab number plus (Clone), so n is read back from the
		// name; with n = 3, the tap pays 300 and karma becomes 1 + 3 % 5 = 4.
		string name = Any("Spawner").transform.GetChild(0).name;
		int n = int.Parse(name.Replace("(Clone)", ""));
		Do("tap " + name, "wait 0.1");
		Assert.Equal(0, Men);
		Assert.Equal(100 * n, Idol.money);
		Assert.Equal(100 * n, Idol.currentMoney);
		Assert.Equal(1 + n % 5, Idol.karma);
		Assert.Equal(1, Idol.sales[n]);
		// NewMan marks the man as newly got, which lights the popup's New label.
		Assert.Equal(1, PlayerPrefs.GetInt("NewMan" + n));
		Assert.True(Find<GotNewManController>("GotNewManPopup").isGotNewMan);
		Assert.True(Find<Text>("New").enabled);
	}

	[Fact]
	public void TheHudShowsTheIdolsState()
	{
		// Money is seeded as strings, while level, karma and the counts are ints.
		Returning("level", 6, "karma", 85, "isKarmaCaution", 1, "money", "12345", "currentMoney", "18000", "feverTicket", 0, "restTalkTimes", 2);
		Start("Main");
		Do("wait 3");
		string screen = Screen();
		Assert.Contains("LevelText: \"6\"", screen);
		Assert.Contains("MoneyText: \"12,345\"", screen);
		Assert.Contains("CurrentMoneyText: \"18,000\"", screen);
		// Level 6 needs 36,000, the same amount the level-up test later feeds to
		// UpdateCurrentMoney.
		Assert.Contains("NextLevelText: \"36,000\"", screen);
		Assert.Contains("StageName: \"Small Live House\"", screen);
		Assert.Contains("KarmaText: \"85\"", screen);
		Assert.Contains("RestTalkCount: \"2\"", screen);
		// With no tickets, RestFaverCount is absent from the screen dump altogether.
		Assert.DoesNotContain("RestFaverCount", screen);
		// The line end is matched too, so a longer sprite name would fail the check.
		Assert.Contains("AlertIcon: Texture/WindowUI/icon_alert\n", screen.Replace("\r", ""));
		// 18,000 of the 36,000 needed fills the coin bar to 0.5.
		Assert.InRange(Find<Image>("CoinBar").fillAmount, 0.49f, 0.51f);
		// Karma 85 shows as a heart scale near 0.85.
		Assert.InRange(GameObject.Find("HeartBlack").transform.localScale.y, 0.84f, 0.86f);
		Assert.Equal("Texture/BlueLayer_Level2", Find<SpriteRenderer>("KarmaFilter").sprite.name);
		Idol.UpdateMoney(1000);
		Do("wait 0.02");
		// The shown money counts up toward 13,345 over frames, so after 0.02 s it has passed
		// 12,345 but not yet reached the target.
		Assert.InRange(long.Parse(Find<Text>("MoneyText").text.Replace(",", "")), 12346, 13344);
	}

	[Fact]
	public void LevelUpUnlocksAScenarioAndTheJumpWindowChoosesIt()
	{
		Returning("level", 5, "currentMoney", "25000");
		Start("Main");
		Do("wait 0.1");
		// The seeded 25,000 lifts level 5 to 6 at once, and currentMoney restarts at 0 rather than
		// keeping the remainder.
		Assert.Equal(6, Idol.level);
		Assert.Equal(0, Idol.currentMoney);
		Assert.Equal(1, PlayerPrefs.GetInt("Scenario5"));
		// Spawning pauses from the level-up until the jump window has been answered and closed.
		Assert.False(Any("Spawner").activeSelf);
		Do("wait 4.5");
		Assert.True(Shown("ScenarioJumpSelectCanvas"));
		Do("tap ScenarioJumpNoButton", "wait 1");
		// Declining clears isStageUp, and TalkButton stays hidden for a few seconds afterwards.
		Assert.Equal(0, PlayerPrefs.GetInt("isStageUp"));
		Assert.Null(GameObject.Find("TalkButton"));
		Do("wait 4.5");
		Assert.True(Any("Spawner").activeSelf);
		Assert.NotNull(GameObject.Find("TalkButton"));
		Assert.False(Shown("ScenarioJumpSelectCanvas"));

		// 36,000 is level 6's threshold, so this second level-up reopens the window, and Yes loads
		// scenario 6.
		Idol.UpdateCurrentMoney(36000);
		Do("wait 4.5", "tap ScenarioJumpYesButton", "wait 0.6");
		Assert.Equal("Scenario", Engine.ActiveScene);
		Assert.Equal(6, Find<Scenario_Controller>("ScenarioController").scenario_id);
	}

	[Fact]
	public void MainComesBackWithItsScreenAfterAStageLevelUpAndTheEnding()
	{
		Returning("level", 11, "isStageUp", 1);
		Start("Main");
		// With isStageUp still set, Main comes back at level 11, and TalkButton is held back for
		// about four seconds.
		Do("wait 0.2");
		string screen = Screen();
		Assert.Contains("LevelText: \"11\"", screen);
		Assert.DoesNotContain("TalkButton", screen);
		Do("wait 4");
		Assert.Contains("TalkButton", Screen());

		Fresh();
		// Level 41 with the ending watched and round 1 reached brings the next-round button.
		Returning("level", 41, "isStageUp", 1, "endingWatchFlag", 1, "Roundnum", 1);
		Start("Main");
		Do("wait 0.2");
		Assert.Contains("ToNextRoundButton", Screen());
	}

	[Fact]
	public void KarmaCautionComesOnceAndTheBadEndResetsTheLevelsMoney()
	{
		Returning("karma", 79, "level", 3, "currentMoney", "100");
		Start("Main");
		Do("wait 0.1");
		// 79 + 1 reaches 80, which brings the caution canvas and pauses spawning.
		Idol.UpdateKarma(1);
		Do("wait 1");
		Assert.True(Shown("KarmaCautionCanvas"));
		Assert.False(Any("Spawner").activeSelf);
		Do("tap KarmaCautionNoButton", "wait 0.5");
		Assert.False(Shown("KarmaCautionCanvas"));
		Assert.Equal(80, Idol.karma);
		// 80 + 20 reaches 100, so the bad end zeroes karma and currentMoney but keeps level 3.
		Idol.UpdateKarma(20);
		Do("wait 0.1");
		Assert.True(Shown("BadEndCanvas"));
		Assert.Equal(0, Idol.karma);
		Assert.Equal(0, Idol.currentMoney);
		Assert.Contains("[audio] BadCondition", Printed());
		var before = Find<GameManager>("GameManager");
		Do("wait 4.1");
		// A different GameManager after 4.1 s shows that Main was loaded again.
		Assert.NotSame(before, Find<GameManager>("GameManager"));
		Assert.False(Shown("BadEndCanvas"));
		Assert.Equal(3, Idol.level);
	}

	[Fact]
	public void TalksAndTicketsRefillLiveAndRemindOnLeaving()
	{
		// Nine hours away is 32,400 s; the first 100 s finish each timer, one 28,800 s period
		// passes, and 3,500 s run into the next, which leaves 25,300 s, matching the 2529x delays
		// once the play since start is taken off.
		Returning("closedTime", Ago(9), "restTalkTimes", 0, "feverTicket", 0, "restTalkAddTime", 100, "restTicketAddTime", 100);
		Start("Main");
		Do("wait 0.1");
		// Reads and throws away the output so far, so the next read holds only what pausing
		// prints.
		Printed();
		Do("pause");
		string printed = Printed();
		// Ids 1 and 2 tell the talk reminder from the live-ticket one.
		Assert.Matches("sendNotification\\(お話の準備ができてるよ！, 2529\\d, 1\\)", printed);
		Assert.Matches("sendNotification\\(Liveの準備ができてるよ！, 2529\\d, 2\\)", printed);
		Do("resume");

		Fresh();
		Returning("restTalkTimes", 1, "feverTicket", 1, "restTalkAddTime", 1, "restTicketAddTime", 1);
		Start("Main");
		Do("wait 2.1");
		// Both 1 s timers have run out within 2.1 s, so each count went up by one and the talk
		// timer restarted at 28,800 s, eight hours, less the time since.
		Assert.Equal(2, Idol.restTalkTimes);
		Assert.Equal(2, Idol.feverTicket);
		Assert.InRange(Idol.restTalkAddTime, 28790, 28800);
	}

	[Fact]
	public void AFeverFloodsTheScreenWithMenWhileTheButtonsHide()
	{
		Returning("feverTicket", 1);
		Start("Main");
		Do("wait 0.2", "tap FeverTicketButton", "wait 0.5");
		Assert.True(Find<FeverController>("FeverController").isFever);
		Assert.Equal(0, Idol.feverTicket);
		// Fourteen men fill the screen in the half second after the ticket is spent.
		Assert.Equal(14, Men);
		Assert.Null(GameObject.Find("FeverTicketButton"));
		Do("wait 10");
		Assert.False(Find<FeverController>("FeverController").isFever);
		Assert.NotNull(GameObject.Find("FeverTicketButton"));
	}

	[Fact]
	public void InvincibleModeGivesEndlessTicketsForFortyEightHours()
	{
		Returning();
		Start("Main");
		Do("wait 0.2", "tap InvincibleButton", "wait 1");
		Assert.True(Shown("PaySelectCanvas"));
		AppStore.PayNextPurchase();
		Do("tap PayYesButton", "wait 1");
		Assert.Equal(1, PlayerPrefs.GetInt("isInvincibleMode"));
		// The mode sets tickets to 100 and shows ∞ instead of a count, and spending one still
		// leaves 100.
		Assert.Equal(100, Idol.feverTicket);
		Assert.Equal("∞", Find<Text>("RestFaverCount").text);
		Assert.Equal("Texture/WindowUI/icon_ticket_unlimited@2x", Find<Image>("PayTicketIcon").sprite.name);
		Assert.False(Shown("PaySelectCanvas"));
		Do("tap FeverTicketButton", "wait 0.1");
		Assert.Equal(100, Idol.feverTicket);

		Do("wait 11");
		// 49 hours away is past the 48, so the next start ends the mode and tickets fall back to
		// 3.
		PlayerPrefs.SetString("closedTime", Ago(49));
		PlayerPrefs.Save();
		Start("Main");
		Do("wait 0.2");
		Assert.Equal(0, PlayerPrefs.GetInt("isInvincibleMode"));
		Assert.Equal(3, Idol.feverTicket);
	}

	[Fact]
	public void TheNextRoundKeepsMoneyAndPaysOneAndAHalfTimes()
	{
		Returning("level", 41, "endingWatchFlag", 1, "Roundnum", 1, "karma", 50, "money", "1000", "restSpawnTime", 1);
		Start("Main");
		Do("wait 0.2", "tap ToNextRoundButton", "wait 1", "tap NextRoundYesButton", "wait 1.5");
		// The new round resets level to 1 and karma to 0 but keeps the 1,000 money.
		Assert.Equal(1, Idol.level);
		Assert.Equal(0, Idol.karma);
		Assert.Equal(1000, Idol.money);
		Assert.Equal(0, PlayerPrefs.GetInt("endingWatchFlag"));
		Assert.Null(GameObject.Find("ToNextRoundButton"));
		Do("wait 5");
		string name = Any("Spawner").transform.GetChild(0).name;
		int n = int.Parse(name.Replace("(Clone)", ""));
		Do("tap " + name);
		// Round 1 pays one and a half times the base: with n = 4, that is 1000 + 150 × 4 = 1600.
		Assert.Equal(1000 + 150 * n, Idol.money);
	}

	[Fact]
	public void AReviewIsAskedAfterARoundAndTheBackKeyAsksToQuit()
	{
		Returning("level", 21, "isStageUp", 1, "Roundnum", 1);
		Start("Main", android: true);
		// Level 21 with round 1 done and a stage-up brings the review request about 4.6 s in.
		Do("wait 4.6");
		Assert.Contains("[dialog] レビューのお願い", Printed());
		Do("answer はい");
		Assert.Contains("[app] open market://details?id=YOUR_ANDROID_PACKAGE_ID", Printed());
		Do("key escape");
		Assert.Matches(@"\[dialog\] .+ \[いいえ\] \[はい\]", Printed());
		Do("answer いいえ");
		// いいえ leaves QuitRequested false, while はい sets it through Application.Quit.
		Assert.False(Engine.QuitRequested);
		Do("key escape", "answer はい");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void TheTutorialCanBeReplayedPageByPage()
	{
		Returning();
		Start("Main");
		Do("wait 0.2", "tap TutorialButton");
		Assert.False(Shown("MainCanvas"));
		// Starting from page 1, five taps reach page 6, and the sixth tap closes the tutorial.
		for (int page = 2; page <= 6; page++) Do("tap TutorialImageObject(Clone)");
		Assert.Equal(6, Find<TutorialRemember>("GameManager").currentPage);
		Do("tap TutorialImageObject(Clone)", "wait 1");
		Assert.True(Shown("MainCanvas"));
		Assert.Null(GameObject.Find("TutorialImageObject(Clone)"));
	}

	[Fact]
	public void LeavingMainSchedulesTheWeeksRemindersAndTheTestButtonsCallThePlugin()
	{
		Returning("restTalkTimes", 2);
		Start("Main");
		Do("wait 0.2", "tap DebugButton", "tap AndroidTestButton", "tap ToastTestButton");
		string printed = Printed();
		Assert.Matches("localNotification.sendNotification\\(おっさんMAX, 20, [1-4]\\)", printed);
		Assert.Contains("localNotification.showToast()", printed);
		// Leaving Main for Config schedules reminders 201 to 207 along with the talk reminder.
		Do("tap DebugButton", "tap ConfigButton", "wait 0.1");
		printed = Printed();
		for (int id = 201; id <= 207; id++)
		{
			var match = Regex.Match(printed, "おじさんがいっぱいかも。そろそろ様子を見に行こう！, (-?\\d+), " + id + "\\)");
			Assert.True(match.Success, "reminder " + id);
			// Each delay lies within a week plus 5 s, 7 × 24 × 3600 + 5 = 604,805 s.
			Assert.InRange(int.Parse(match.Groups[1].Value), 1, 7 * 24 * 3600 + 5);
		}
		Assert.Contains("お話の準備ができてるよ！", printed);
	}

	[Fact]
	public void TheDebugCanvasResetsLevelsUpAndEndsBadly()
	{
		Returning("level", 3, "karma", 40, "money", "5000", "currentMoney", "2000", "feverTicket", 1, "restTalkTimes", 1, "Man4", 2, "isKarmaCaution", 1);
		Start("Main");
		Do("wait 0.2", "tap DebugButton");
		Assert.True(Shown("DebugCanvas"));
		Do("tap ResetMoneyButton", "tap ResetKarmaButton", "tap ResetFeverTicketButton", "tap ResetRestTalkCountButton", "tap ResetMenCountButton",
			"tap KarmaCautionResetButton", "tap ResetFirstTimeButton", "tap LevelUpButton");
		Assert.Equal(0, Idol.money);
		Assert.Equal(0, Idol.karma);
		// The ticket and talk resets go back to 3, not to 0.
		Assert.Equal(3, Idol.feverTicket);
		Assert.Equal(3, Idol.restTalkTimes);
		Assert.Equal(0, Idol.sales[4]);
		Assert.Equal(0, PlayerPrefs.GetInt("isKarmaCaution"));
		Assert.Equal(0f, PlayerPrefs.GetFloat("isFirst"));
		// LevelUpButton moved level 3 to 4; ResetLevel then gives 1, and BadEnd shows its canvas.
		Assert.Equal(4, Idol.level);
		Do("tap ResetLevelButton", "tap BadEndButton");
		Assert.Equal(1, Idol.level);
		Assert.True(Shown("BadEndCanvas"));
		Do("tap AllResetAllButton");
		// AllResetAllButton removes saved keys such as level.
		Assert.False(PlayerPrefs.HasKey("level"));
		Do("tap DebugButton");
		Assert.False(Shown("DebugCanvas"));
	}

	[Fact]
	public void TheMovieAdPlaysAndReportsHowItEnded()
	{
		Returning();
		Start("Main");
		Do("wait 0.2", "tap DebugButton", "tap MovieAdButton");
		string printed = Printed();
		Assert.Contains("[ad] a video ad ran", printed);
		// The stub ad calls back Finished at once, and the game prints that as finished.
		Assert.Contains("movie ad: finished", printed);
	}
}
