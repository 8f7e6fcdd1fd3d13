/*
 * Each test puts preferences on fresh storage through the base class's Returning or Saved helpers,
 * starts a scene, and steps simulated time with wait commands. It then checks Idol fields, stored
 * preferences, UI text and spawned objects. Tests that cover more than one case call Fresh between
 * cases, so each case starts with no saved keys and a reset engine.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules the scenes rest on: Idol's bounds, the data, the timers, and the spawner, fever, talk and purchase decisions.</summary>
public class RuleTests : Play
{
	[Fact]
	public void IdolHoldsKarmaTicketsAndMoneyWithinBounds()
	{
		// The money is saved as text so that it can hold more digits than an int.
		Returning("money", "99999999999999990", "feverTicket", 2);
		Start("Main");
		Do("wait 0.1");
		var idol = Idol;
		idol.UpdateKarma(150);
		Assert.Equal(100, idol.karma);
		// Karma is clamped to 0 through 100, and tickets to 0 through 3.
		idol.UpdateKarma(-300);
		Assert.Equal(0, idol.karma);
		idol.UpdateFeverTicket(5);
		Assert.Equal(3, idol.feverTicket);
		idol.UpdateFeverTicket(-9);
		Assert.Equal(0, idol.feverTicket);
		// In invincible mode, spending a ticket leaves the count at 100 rather than lowering it.
		idol.isInvincibleMode = 1;
		idol.UpdateFeverTicket(-1);
		Assert.Equal(100, idol.feverTicket);
		// 99999999999999990 plus 100 would have 18 digits, so money stops at 99999999999999999 and
		// is saved back as that text.
		idol.UpdateMoney(100);
		Assert.Equal(99999999999999999, idol.money);
		Assert.Equal("99999999999999999", PlayerPrefs.GetString("money"));
	}

	[Fact]
	public void EarningsFollowTheRoundMultiplierAndMoneyIsKeptAsText()
	{
		// Each pair is a saved round and what an earning of 100 becomes. Rounds 0, 1 and 2
		// multiply it by 1, 1.5 and 2, and round 5 still multiplies it by 2.
		foreach (var round in new[] { (0, 100L), (1, 150L), (2, 200L), (5, 200L) })
		{
			Fresh();
			Returning("Roundnum", round.Item1, "money", "1000", "currentMoney", "0");
			Start("Main");
			Do("wait 0.1");
			Idol.UpdateMoney(100);
			Idol.UpdateCurrentMoney(100);
			Assert.Equal(1000 + round.Item2, Idol.money);
			Assert.Equal(round.Item2, Idol.currentMoney);
		}
		// Restarting without Fresh reads the money that round 5 left, which is 1000 plus 200.
		PlayerPrefs.Save();
		Start("Main");
		Assert.Equal(1200, Idol.money);
	}

	[Fact]
	public void NeededMoneyComesFromTheDatabaseWithoutSeparators()
	{
		Returning("level", 1);
		Start("Main");
		Do("wait 0.1");
		Assert.Equal(1000, Idol.neededMoney);
		// After the level changes, one frame is enough to recompute neededMoney, and the label
		// shows it with thousands grouping.
		Idol.level = 12;
		Do("wait 0.1");
		Assert.Equal(144000, Idol.neededMoney);
		Assert.Equal("144,000", Find<Text>("NextLevelText").text);
	}

	[Fact]
	public void AFailingQueryOrAMissingDatabaseThrowsSqliteException()
	{
		// An unknown table makes the query throw, and a missing file makes the constructor throw.
		Assert.Throws<SqliteException>(() => new SqliteDatabase("idol6.db").ExecuteQuery("select * from nothing"));
		Assert.Throws<SqliteException>(() => new SqliteDatabase("missing.db"));
		var row = new SqliteDatabase("story_conversation13.db").ExecuteQuery("select * from choice where id = 1").Rows[0];
		Assert.Equal(2, (int)row["A_after_talk_id"]);
		Assert.Equal("Tell me more.", (string)row["A_text"]);
	}

	[Fact]
	public void TheSpawnerFillsOnlyTheRoomForFourteenMen()
	{
		Returning();
		Start("Main");
		Do("wait 0.1");
		var spawner = Find<SelectSpawner>("Spawner");
		// After 3 men appear, 11 of the 14 places are left. A request for 20 fills only to 14,
		// with no wait needed, and 7 seconds later there are still 14.
		spawner.UpdateManNumber(3);
		Do("wait 0.02");
		Assert.Equal(3, Men);
		Assert.Equal(11, spawner.restSpawnNumber);
		spawner.UpdateManNumber(20);
		Assert.Equal(14, Men);
		Do("wait 7");
		Assert.Equal(14, Men);
		Assert.Equal(5, PlayerPrefs.GetInt("restSpawnTime"));
	}

	[Fact]
	public void AFeverNeedsATicketAndATalkNeedsATalkChance()
	{
		// With no tickets and no talk chances, both taps do nothing: no fever starts, the scene
		// stays Main and the count stays 0.
		Returning("feverTicket", 0, "restTalkTimes", 0);
		Start("Main");
		Do("wait 0.2", "tap FeverTicketButton", "tap TalkButton", "wait 0.1");
		Assert.False(Find<FeverController>("FeverController").isFever);
		Assert.Equal("Main", Engine.ActiveScene);
		Assert.Equal(0, Idol.restTalkTimes);
	}

	[Fact]
	public void SEMuteSilencesSoundEffects()
	{
		Saved("SEMute", 1);
		Start("Title");
		// When SEMute is set, a sound with no delay prints nothing.
		AudioManager.Instance.PlaySE("Tap", 0f);
		Assert.DoesNotContain("[audio] Tap", Printed());
		PlayerPrefs.SetInt("SEMute", 0);
		// After unmuting, the 0.5 s delay means nothing prints at 0.3 s, and the sound has printed
		// by 0.6 s.
		AudioManager.Instance.PlaySE("Tap", 0.5f);
		Do("wait 0.3");
		Assert.DoesNotContain("[audio] Tap", Printed());
		Do("wait 0.3");
		Assert.Contains("[audio] Tap", Printed());
	}

	[Fact]
	public void InvincibleModeAndTicketsSurviveTheFirstFramesOfMain()
	{
		// Invincible mode with 100 tickets must survive the first half second. A plain return with
		// 1 ticket must also keep that ticket.
		Returning("isInvincibleMode", 1, "feverTicket", 100, "invincibleTime", 100000, "karma", 42);
		Start("Main");
		Do("wait 0.1");
		Assert.Equal("42", Find<Text>("KarmaText").text);
		Do("wait 0.5");
		Assert.Equal(1, PlayerPrefs.GetInt("isInvincibleMode"));
		Assert.Equal(100, Idol.feverTicket);

		Fresh();
		Returning("feverTicket", 1);
		Start("Main");
		Do("wait 0.5");
		Assert.Equal(1, Idol.feverTicket);
	}

	[Fact]
	public void AnUnpaidPurchaseLeavesInvincibleModeOff()
	{
		Returning("feverTicket", 1);
		Start("Main");
		// Answering yes with no payment leaves mode off, the ticket unspent and the pay dialog
		// hidden.
		Do("wait 0.2", "tap InvincibleButton", "wait 1", "tap PayYesButton", "wait 1");
		Assert.Contains("[store] invincible mode: not paid", Printed());
		Assert.Equal(0, PlayerPrefs.GetInt("isInvincibleMode"));
		Assert.Equal(1, Idol.feverTicket);
		Assert.False(GameObject.Find("PaySelectCanvas").GetComponent<Canvas>().enabled);
	}

	[Fact]
	public void TimeAwayComesOffTheInvincibleCountdownWhateverIsLeft()
	{
		// Two hours away is more than the 3600 s left, so the mode ends and tickets go back to 3.
		Returning("isInvincibleMode", 1, "invincibleTime", 3600, "closedTime", Ago(2));
		Start("Main");
		Do("wait 0.2");
		Assert.Equal(0, PlayerPrefs.GetInt("isInvincibleMode"));
		Assert.Equal(3, Idol.feverTicket);

		Fresh();
		Returning("isInvincibleMode", 1, "invincibleTime", 3600, "closedTime", Ago(0.5));
		Start("Main");
		Do("wait 0.2");
		Assert.Equal("∞", Find<Text>("RestFaverCount").text);
		// Half an hour away takes 1800 s off the 3600 s. The range allows for frames that run
		// after the start.
		Assert.InRange(Idol.restInvincibleTime, 1790, 1800);
	}

	[Fact]
	public void OfflineTimeRefillsByWholePeriodsAndWrapsTheRemainder()
	{
		// 9 h away: one full 8 h period, and 3600 s more than the 100 s left gives one more.
		Returning("closedTime", Ago(9), "restTalkTimes", 0, "feverTicket", 0, "restTalkAddTime", 100, "restTicketAddTime", 100, "restSpawnTime", 2);
		Start("Main");
		Do("wait 0.1");
		Assert.Equal(2, Idol.restTalkTimes);
		Assert.Equal(2, Idol.feverTicket);
		// 32400 s away: the first 100 s give one refill and the next 28800 s give another. That
		// puts the timer 3500 s into the next period, which leaves 25300 s.
		Assert.InRange(Idol.restTalkAddTime, 25290, 25300);
		Assert.InRange(Idol.restTicketAddTime, 25290, 25300);
		Do("wait 1");
		Assert.Equal(14, Men);
	}

	[Fact]
	public void KarmaThresholdsPickTheFilterTheAlertAndTheEnd()
	{
		// Karma 49 uses the level 1 filter and 50 uses level 2. At 80 the alert shows, and at 100
		// the bad-end canvas opens.
		Returning("karma", 49, "isKarmaCaution", 1);
		Start("Main");
		Do("wait 0.1");
		Assert.Equal("Texture/BlueLayer_Level1", Find<SpriteRenderer>("KarmaFilter").sprite.name);
		Idol.UpdateKarma(1);
		Do("wait 0.1");
		Assert.Equal("Texture/BlueLayer_Level2", Find<SpriteRenderer>("KarmaFilter").sprite.name);
		Assert.Equal(0f, Find<Image>("AlertIcon").color.a);
		Idol.UpdateKarma(30);
		Do("wait 0.1");
		Assert.Equal(1f, Find<Image>("AlertIcon").color.a);
		Assert.False(GameObject.Find("BadEndCanvas").GetComponent<Canvas>().enabled);
		Idol.UpdateKarma(20);
		Do("wait 0.1");
		Assert.True(GameObject.Find("BadEndCanvas").GetComponent<Canvas>().enabled);
	}
}
