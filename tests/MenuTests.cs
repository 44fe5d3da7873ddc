/*
 * Plays the game's menus, level map, shop, save and achievement logic through command strings
 * handed to run, then checks UI text, active flags, the loaded scene, GameData and PlayerPrefs.
 * Path constants and small helpers read the shop labels, the level buttons under containerButton
 * and the active state of named objects. got drains the achievements recorded on the
 * PlayGamesPlatform instance, so each call reports only what was unlocked since the previous one.
 * xUnit builds a fresh instance per test and calls Dispose after it, which returns TextManager to
 * English because its language outlives the test.
 */
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest, IDisposable
{
	/// <summary>
	/// Path prefixes of the shop panel, the level page panel and the settings panel, which exists
	/// only while settings are open.
	/// </summary>
	const string Shop = "Canvas/panelShop/", Pages = "Canvas/panelLevelSel/", Props = "Canvas/props(Clone)/";
	static string scene => Engine.sceneName;
	static bool active(string path) => find(path).activeSelf;
	static Transform levels => find("containerButton").transform;
	static Button level(int i) => levels.GetChild(i).GetComponent<Button>();
	/// <summary>
	/// The first child of each level button holds its number text.
	/// </summary>
	static string label(int i) => levels.GetChild(i).GetChild(0).GetComponent<Text>().text;
	/// <summary>
	/// Order of the shop readout: heart price, health as current/max, money.
	/// </summary>
	static (string, string, string) shop() => (text(Shop + "tPriceHealth"), text(Shop + "tHealth"), text(Shop + "tMoney"));

	// Reported achievement numbers since the last call, sorted as strings.
	static string got()
	{
		var a = PlayGamesPlatform.Instance.achievements;
		// Strips the id prefix so keys read as bare numbers; the ordinal sort puts "10" before
		// "5", giving the "10,5" the thresholds test expects.
		var s = string.Join(",", a.Keys.Select(k => k.Replace("ACHIEVEMENT_ID_", "")).OrderBy(k => k, StringComparer.Ordinal));
		a.Clear();
		return s;
	}

	// TextManager's language is static: leave English for the next test.
	public void Dispose() { if (TextManager.getText("Назад") != "Back") TextManager.RevertLang(); }

	[Fact]
	public void MainMenuNewGameOpensLevelMap()
	{
		GameData.setMoney(70);
		run("frames 1");
		Assert.Equal(Application.version, text("Canvas/tVersion"));
		Assert.False(active("Canvas/menu/btnContinue"));
		run("click Canvas/menu/btnAbout", "frames 1");
		Assert.True(active("Canvas/menuAbout") && !active("Canvas/menu"));
		run("click Canvas/menuAbout/btnBack");
		Assert.True(!active("Canvas/menuAbout") && active("Canvas/menu"));
		run("click Canvas/menu/btnNewGame", "frames 2");
		Assert.Equal("Loading ...25", text("Canvas/tProgress"));
		run("frames 3", "frames 1");
		Assert.Equal("levelSelect", scene);
		// Starting a new game drops the 70 coins set at the start to 0.
		Assert.Equal("0", text(Shop + "tMoney"));
	}

	[Fact]
	public void SettingsPanelLoadsPreviewsAndSavesVolumes()
	{
		// The stored volumes must appear on the sliders when the panel opens.
		PlayerPrefs.SetFloat("sSound", 0.3f);
		PlayerPrefs.SetFloat("sMuzik", 0.6f);
		run("frames 1", "click Canvas/menu/btnSettings", "frames 1");
		Assert.False(active("Canvas/menu"));
		Slider sound = get<Slider>(Props + "sSound"), music = get<Slider>(Props + "sMuzik");
		var preview = get<AudioSource>(Props + "sound_p");
		Assert.Equal((0.3f, 0.6f, false), (sound.value, music.value, preview.isPlaying));
		sound.value = 0.5f;
		music.value = 0.2f;
		// Moving the sound slider starts the preview at the new volume; the music slider sets the
		// volume of the separate muzik_p source.
		Assert.Equal((0.5f, true, 0.2f), (preview.volume, preview.isPlaying, get<AudioSource>("muzik_p").volume));
		run("click " + Props + "btnBack", "frames 2");
		Assert.Null(find("Canvas/props(Clone)"));
		Assert.True(active("Canvas/menu"));
		// Leaving the panel writes both volumes back to PlayerPrefs.
		Assert.Equal((0.5f, 0.2f), (PlayerPrefs.GetFloat("sSound"), PlayerPrefs.GetFloat("sMuzik")));
	}

	[Fact]
	public void LanguageButtonTranslatesLabelsBothWays()
	{
		run("frames 1");
		Assert.Equal(("New game", "En"), (text("Canvas/menu/btnNewGame/Text"), text("Canvas/menu/btnEn/Text")));
		run("click Canvas/menu/btnEn");
		// One click switches both labels to their Russian text, and a second click restores
		// English.
		Assert.Equal(("Новая игра", "Ру"), (text("Canvas/menu/btnNewGame/Text"), text("Canvas/menu/btnEn/Text")));
		run("click Canvas/menu/btnEn");
		Assert.Equal(("New game", "En"), (text("Canvas/menu/btnNewGame/Text"), text("Canvas/menu/btnEn/Text")));
	}

	[Fact]
	public void LanguageSetInSettingsReachesMenuAndUnknownTextStays()
	{
		run("frames 1", "click Canvas/menu/btnEn", "click Canvas/menu/btnSettings", "frames 1");
		Assert.Equal("Назад", text(Props + "btnBack/Text"));
		run("click " + Props + "btnEn");
		Assert.Equal("Back", text(Props + "btnBack/Text"));
		run("click " + Props + "btnBack", "frames 2");
		Assert.Equal("Settings", text("Canvas/menu/btnSettings/Text"));
		// Text missing from the table, such as Level 7, comes back unchanged in either language;
		// RevertLang then turns Back into its Russian form.
		Assert.Equal(("Back", "Back", "Level 7"), (TextManager.getText("Назад"), TextManager.getText("Back", 1), TextManager.getText("Level 7", 1)));
		TextManager.RevertLang();
		Assert.Equal(("Назад", "Назад", "Level 7"), (TextManager.getText("Back", 1), TextManager.getText("Назад"), TextManager.getText("Level 7")));
	}

	[Fact]
	public void LevelMapFirstLevelLoads()
	{
		run("load levelSelect", "frames 1");
		Assert.True(active("Canvas/bgStart") && !active("Canvas/bgLevel") && !active("Canvas/bgWin"));
		run("click Canvas/levelNext", "frames 1");
		// A page holds 12 buttons; with nothing won, only the first is open.
		Assert.Equal(12, levels.childCount);
		Assert.Equal(("1", true, false), (label(0), level(0).interactable, level(1).interactable));
		run("click " + Pages + "containerButton/levelButton(Clone)", "frames 2");
		Assert.Equal("Loading ...25", text("Canvas/tProgress"));
		run("frames 3");
		Assert.Equal("level_1_1", scene);
	}

	[Fact]
	public void LevelPagesStopAtEndsAndLockPastNext()
	{
		PlayerPrefs.SetInt("ed::mLevelC", 13);
		GameData.loadData();
		// btnPrev on the first page keeps that page.
		run("load levelSelect", "frames 1", "click Canvas/levelNext", "click " + Pages + "btnPrev", "frames 1");
		Assert.True(active("Canvas/bgLevel"));
		Assert.Equal((12, "1", true), (levels.childCount, label(0), level(11).interactable));
		run("click " + Pages + "btnNext", "frames 1");
		// With a saved count of 13, buttons 13 and 14 are open and 15 is locked, so one level past
		// the count is playable.
		Assert.Equal(("13", true, true, false), (label(0), level(0).interactable, level(1).interactable, level(2).interactable));
		run("click " + Pages + "btnNext", "frames 1", "click " + Pages + "btnNext", "frames 1");
		// The last page holds only 25 and 26, so 26 levels in all.
		Assert.Equal((2, "25", "26", false), (levels.childCount, label(0), label(1), level(0).interactable));
		run("click Canvas/btnLoad", "frames 5");
		Assert.Equal("level_6_3", scene);
		PlayerPrefs.SetInt("ed::mLevelC", 26);
		GameData.loadData();
		run("load levelSelect", "frames 1");
		// At a count of 26, the map shows the win background and hides btnLoad.
		Assert.True(active("Canvas/bgWin") && !active("Canvas/bgLevel") && !active("Canvas/btnLoad"));
	}

	[Fact]
	public void ShopSellsHeartAndArrows()
	{
		GameData.setMoney(200);
		run("load levelSelect", "frames 1", "click Canvas/btnShop");
		Assert.True(active("Canvas/panelShop"));
		Assert.Equal(("90", "3/9", "200"), shop());
		run("click " + Shop + "btnHealth");
		// A heart costs 90, so 200 - 90 = 110 is left; the next heart costs 180, more than 110, so
		// its button locks.
		Assert.Equal(("180", "4/9", "110"), shop());
		Assert.False(get<Button>(Shop + "btnHealth").interactable);
		run("click " + Shop + "btnStrels", "click " + Shop + "btnStrels");
		// Two arrow buys at 50 each leave 110 - 100 = 10 coins, too few for a third.
		Assert.Equal(("30", "10"), (text(Shop + "tStrels"), text(Shop + "tMoney")));
		Assert.False(get<Button>(Shop + "btnStrels").interactable);
	}

	[Fact]
	public void ShopPriceTableCapAndAffordability()
	{
		run("load levelSelect", "frames 1", "click Canvas/btnShop");
		var map = get<LevelSelectScript>("Canvas");
		Button health = get<Button>(Shop + "btnHealth"), arrows = get<Button>(Shop + "btnStrels");
		GameData.setMaxXP(8);
		GameData.setMoney(840);
		map.updatePrice();
		// At max health 8 the price is 840, and exactly 840 coins are enough, while 839 are not.
		Assert.Equal(("840", true, true), (text(Shop + "tPriceHealth"), health.interactable, arrows.interactable));
		GameData.setMoney(839);
		map.updatePrice();
		Assert.False(health.interactable);
		GameData.setMoney(5000);
		map.updatePrice();
		run("click " + Shop + "btnHealth");
		// 5000 - 840 = 4160; health 9/9 is the cap, so the button stays locked even though it
		// shows a price.
		Assert.Equal(("1080", "9/9", "4160"), shop());
		Assert.False(health.interactable);
		GameData.setMoney(49);
		map.updatePrice();
		// 49 coins are one short of the 50 arrow price.
		Assert.False(arrows.interactable);
	}

	[Fact]
	public void LoadingSceneShowsProgressThenOpensLevelMap()
	{
		run("load loading", "frames 2");
		Assert.Equal("Loading ...25", text("Canvas/tProgress"));
		run("frames 3");
		Assert.Equal("levelSelect", scene);
	}

	[Fact]
	public void WonLevelIsSavedAndContinueLoadsIt()
	{
		run("load level_1_1", "frames 1");
		var hero = get<PlayerController>("Player");
		(hero.countMoney, hero.countStrels) = (7, 4);
		// debug_Win ends the level as won, and the map then shows the money and arrows the hero
		// carried.
		get<UILevel>("Canvas").debug_Win = true;
		run("frames 2");
		Assert.Equal("levelSelect", scene);
		GameData.newGame();
		// Continue needs ProVer: without it, ProPurchaseStaysUnpaid sees the main menu stay open.
		GameData.ProVer = true;
		run("load mainMenu", "frames 1", "click Canvas/menu/btnContinue", "frames 6");
		Assert.Equal("levelSelect", scene);
		Assert.True(active("Canvas/bgLevel"));
		Assert.Equal(1, get<LevelSelectScript>("Canvas").levelCompleted);
		Assert.Equal(("7", "4"), (text(Shop + "tMoney"), text(Shop + "tStrels")));
	}

	[Fact]
	public void WonLevelOpensTheNextLevelButtonAndTheMapLeadsBack()
	{
		// Plays level 1 in earnest, holding right for 40 frames before the win flag is set.
		run("click Canvas/menu/btnNewGame", "frames 6", "click Canvas/levelNext", "click " + Pages + "containerButton/levelButton(Clone)", "frames 6",
			"send Canvas right", "frames 40", "send Canvas rightStop", "set Canvas debug_Win true", "frames 5");
		Assert.Equal("levelSelect", scene);
		Assert.True(active("Canvas/bgLevel"));
		Assert.Equal("1", text(Shop + "tMoney"));
		run("click Canvas/levelNext", "click " + Pages + "containerButton/levelButton(Clone)", "frames 6", "set Canvas debug_Win true", "frames 5");
		// Winning level 1 again leaves the current level at 1.
		Assert.Equal(1, GameData.getLevelCurr());
		// Level 2's button, now open, loads level_2_1.
		run("click Canvas/levelNext", "click " + Pages + "containerButton/levelButton(Clone)[2]", "frames 6");
		Assert.Equal("level_2_1", scene);
		// btnBack on the map goes to the main menu.
		run("load levelSelect", "click Canvas/btnBack", "frames 6");
		Assert.Equal("mainMenu", scene);
	}

	[Fact]
	public void SaveRoundTripSurvivesNewRun()
	{
		PlayGamesPlatform.Activate();
		GameData.setMaxXP(5);
		run("load level_1_1", "frames 1");
		var hero = get<PlayerController>("Player");
		(hero.countMoney, hero.countStrels) = (95, 12);
		hero.addHealth(-2);
		GameData.killEnemy(4);
		GameData.levelWin(true);
		// levelWin saves the health left as XP: 1 here, and level_2_1 later starts at 1 of max 5.
		Assert.Equal(1, GameData.getXP());
		GameData.newGame();
		// newGame resets to level 0, XP and max XP 3, no money and 10 arrows; loadData brings the
		// saved values back.
		Assert.Equal((0, 3, 3, 0, 10), (GameData.getLevelCurr(), GameData.getXP(), GameData.getMaxXP(), GameData.getMoney(), GameData.getCountStrels()));
		GameData.loadData();
		Assert.Equal((1, 5, 95, 12), (GameData.getLevelCurr(), GameData.getMaxXP(), GameData.getMoney(), GameData.getCountStrels()));
		run("load level_2_1", "frames 1");
		Assert.Equal((1, 5), (get<PlayerController>("Player").getHealth(), get<PlayerController>("Player").getMaxHealth()));
		// Empties the earlier reports so only the next two calls count.
		got();
		GameData.killEnemy(1);
		GameData.addMoneyByAchiv(5);
		Assert.Equal("2,4", got());
	}

	[Fact]
	public void AchievementsOnExactThresholds()
	{
		PlayGamesPlatform.Activate();
		run("load level_1_1", "frames 1");
		// Money ids come from the running total: 9 + 1 = 10 gives 1, 105 gives nothing, and 105 +
		// 895 = 1000 gives 3.
		GameData.addMoneyByAchiv(9);
		Assert.Equal("", got());
		GameData.addMoneyByAchiv(1);
		Assert.Equal("1", got());
		GameData.addMoneyByAchiv(95);
		Assert.Equal("", got());
		GameData.addMoneyByAchiv(895);
		Assert.Equal("3", got());
		GameData.killEnemy(4, true);
		GameData.killEnemy(1);
		// 4 + 1 = 5 kills give id 4, whether or not true is passed.
		Assert.Equal("4", got());
		GameData.killEnemy(15, true);
		Assert.Equal("", got());
		GameData.killEnemy(1, true);
		// The kills passed with true add up to 4 + 15 + 1 = 20, which gives id 10.
		Assert.Equal("10", got());
		GameData.killEnemy(29);
		// 21 kills plus 29 make 50, which reports 5 together with 10 again.
		Assert.Equal("10,5", got());
		GameData.levelWin(false);
		// A lost level does not advance the current level.
		Assert.Equal(0, GameData.getLevelCurr());
		// Select is lazy, so the ten wins run when ToArray is called in the assertion; the second
		// win, the only one with damage, gives 6, every later win gives 9, plus 7 on the fifth and
		// 8 on the tenth.
		var wins = Enumerable.Range(1, 10).Select(i => { GameData.countDamageBuLevel = i == 2 ? 1 : 0; GameData.levelWin(true); return got(); });
		Assert.Equal(new[] { "", "6", "9", "9", "7,9", "9", "9", "9", "9", "8,9" }, wins.ToArray());
	}

	[Fact]
	public void ProPurchaseStaysUnpaid()
	{
		run("load level_1_1", "frames 1", "send Canvas sellGame");
		Assert.False(get<Purchaser>("Player").isPro());
		Assert.False(GameData.ProVer);
		Assert.True(GameData.isADS());
		// A bought subscription turns ads off but leaves ProVer false, so Continue still stays on
		// the main menu.
		Billing.setBoughtForTests(GameData.kProductIDSubscription, true);
		Assert.False(GameData.isADS());
		GameData.saveData();
		run("load mainMenu", "click Canvas/menu/btnContinue", "frames 6");
		Assert.Equal("mainMenu", scene);
	}

	[Fact]
	public void SignInFailureShowsErrorAndRetriesOnDemand()
	{
		const string error = "Гугл аутентификация не прошла!!!";
		// Cleared first so the later check sees only this test's exit.
		Application.quitRequested = false;
		run("signin fail", "load mainMenu", "frames 1");
		Assert.Equal(error, text("Canvas/tERROR"));
		run("click Canvas/menu/btnScores");
		// Scores while signed out keep the error shown.
		Assert.Equal(error, text("Canvas/tERROR"));
		run("signin ok", "click Canvas/menu/btnAchiv");
		// After a successful sign-in, opening achievements clears the error.
		Assert.Equal("", text("Canvas/tERROR"));
		Assert.True(Social.localUser.authenticated);
		run("click Canvas/menu/btnExit");
		// Exit both asks to quit and signs the user out.
		Assert.True(Application.quitRequested && !Social.localUser.authenticated);
		run("send Canvas loadLevel level_1_1", "frames 5");
		Assert.Equal("level_1_1", scene);
	}

	[Fact]
	public void MenuAdResultsAreLogged()
	{
		var log = new StringWriter();
		var console = Console.Out;
		// The console is captured and restored in finally, so a failing send cannot leave output
		// redirected.
		Console.SetOut(log);
		try
		{
			foreach (var r in new[] { ShowResult.Finished, ShowResult.Skipped, ShowResult.Failed })
			{
				Advertisement.showResult = r;
				run("send Canvas heroDeathADS");
			}
		}
		finally { Console.SetOut(console); }
		// Keeps only the ad result lines; TrimEnd drops any carriage return left by splitting on
		// newline.
		var lines = log.ToString().Split('\n').Where(l => l.StartsWith("The ad") || l.StartsWith("ERROR: The ad"));
		Assert.Equal(new[] { "The ad was successfully shown.", "The ad was skipped before reaching the end.", "ERROR: The ad failed to be shown." },
			lines.Select(l => l.TrimEnd('\r')).ToArray());
	}
}
