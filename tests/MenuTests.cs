/*
 * Drives the menu, setup and tutorial scenes end to end. Each test feeds input steps such as tap,
 * swipe, drag, key and wait through Play's Do. It then checks the current Level, the PlayerPrefs
 * values the scenes saved, lines written to Output, or components found by object name. The last
 * test saves with one game script's static Save and loads with another's Load, which shows that
 * they share one store.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Play {

	[Fact]
	public void PlayOpensTheSetup() {
		Do("tap PlayButton");
		Assert.Equal("2_Select", Level);
	}

	[Fact]
	public void HowToPlayOpensTheTraceTutorialFromTheMenu() {
		Do("tap HowToPlay");
		Assert.Equal("4_TraceTutorial", Level);
		Assert.Equal("Menu", PlayerPrefs.GetString("From"));
	}

	[Fact]
	public void HighScoresAsksForTheLeaderboardAndTheReleaseRestoresTheButton() {
		Do("tap Highscores");
		Assert.Contains("MainActivity.ShowLeaderboardsRequested()", Output);
		// The sprite is read after the whole tap, so it must show the released look. The
		// leaderboard request shows up only as an Output line, and the level stays the menu.
		Assert.Equal("HighScores", Get<SpriteRenderer>("Highscores").sprite.name);
		Assert.Equal("1_MainMenu", Level);
	}

	[Fact]
	public void EscapeQuits() {
		Do("key Escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void TheMenuMusicPlaysUntilTheRaceAndOneMusicObjectIsLeftBackInTheMenu() {
		Do("tap PlayButton");
		Assert.True(Get<AudioSource>("Menu_Sound").isPlaying);
		ToRace();
		Assert.True(Get<AudioSource>("GamePlaySound").isPlaying);
		Assert.False(Get<AudioSource>("Menu_Sound").isPlaying);
		Until(() => Level == "FinalScene", 80);
		Do("tap FinishButton", "wait 0.1");
		Assert.Equal("1_MainMenu", Level);
		// Exactly one active BackGroundSound object must be left, so going back to the menu does
		// not add a second music object next to the one already kept.
		Assert.Single(GameObject.FindGameObjectsWithTag("BackGroundSound"));
		Assert.True(Get<AudioSource>("Menu_Sound").isPlaying);
		Assert.False(Get<AudioSource>("GamePlaySound").isPlaying);
	}

	[Fact]
	public void TheSetupSavesItsChoicesAndGoesThroughTheTutorialOnlyTheFirstTime() {
		Do("tap PlayButton");
		Assert.True(GameObject.Find("HandSwipe") != null);
		// The swipe clears the HandSwipe hint. After Escape brings the setup back at 342, the hint
		// must still be gone, which is how "only the first time" is checked.
		Do("tap 3b", "tap RightArrow", "tap green", "tap RightArrow", "swipe left", "wait 2");
		Assert.Null(GameObject.Find("HandSwipe"));
		Assert.Equal("3", Get<TextMesh>("NumberOfLapsText").text);
		Do("tap ProceedButton");
		Assert.Equal("4_TraceTutorial", Level);
		// Select(PlayerPrefs.GetInt) reads each key's saved int, and the results are compared in
		// key order.
		Assert.Equal(new[] { 2, 2, 2, 3 }, new[] { "MyTrackState", "MyCarState", "MyCarColorState", "MyLapState" }.Select(PlayerPrefs.GetInt));
		Do("key Escape", "wait 2");
		Assert.Equal("2_Select", Level);
		Assert.Null(GameObject.Find("HandSwipe"));
		Do("tap 4b", "tap ProceedButton");
		Assert.Equal("TracingRoute_Snow", Level);
	}

	[Fact]
	public void TheSetupKeepsToItsBoundsAndTheCarFollowsTheTrack() {
		Do("tap PlayButton", "swipe right", "tap RightArrow", "swipe left", "tap RightArrow", "swipe right", "tap RightArrow", "tap ProceedButton");
		// Swipes and arrow taps past the ends must leave each choice at its limit, which gives
		// these saved values.
		Assert.Equal(new[] { 2, 0, 0, 2 }, new[] { "MySelectionState", "MyTrackState", "MyCarState", "MyLapState" }.Select(PlayerPrefs.GetInt));
		// Boot is called before PlayButton is tapped again, so the second run of inputs starts
		// from the menu.
		Program.Boot();
		Do("tap PlayButton", "tap 4b", "swipe left", "tap RightArrow", "swipe left", "tap RightArrow");
		Do("swipe left", "swipe left", "swipe left", "swipe left", "tap LeftArrow", "tap LeftArrow", "tap LeftArrow", "tap ProceedButton");
		Assert.Equal(new[] { 0, 3, 3, 5 }, new[] { "MySelectionState", "MyTrackState", "MyCarState", "MyLapState" }.Select(PlayerPrefs.GetInt));
	}

	[Fact]
	public void TheTraceTutorialGoesOnByWhereItWasOpenedFrom() {
		Do("tap HowToPlay", "tap NextButton");
		Assert.Equal("ButtonTutorial", Level);
		// This time the tutorial is reached through the setup, so its NextButton leads to tracing
		// and not to the button tutorial.
		Do("tap BackGround", "tap PlayButton", "tap 2b", "tap ProceedButton", "tap NextButton");
		Assert.Equal("TracingRoute_F1", Level);
	}

	[Fact]
	public void TheButtonTutorialLeadsBackAfterTheTraceTutorialAndToTheRaceAfterTracing() {
		Do("tap HowToPlay", "tap NextButton");
		Assert.Equal("Tap to go back", Get<TextMesh>("Text").text);
		Do("tap BackGround");
		Assert.Equal("1_MainMenu", Level);
		ToRace();
		Assert.Equal("GamePlay_City", Level);
	}

	[Theory]
	[InlineData("2_Select", "1_MainMenu", "tap PlayButton")]
	[InlineData("4_TraceTutorial", "2_Select", "tap HowToPlay")]
	[InlineData("TracingRoute_City", "2_Select", "tap PlayButton", "tap ProceedButton", "tap NextButton")]
	[InlineData("FinalScene", "1_MainMenu", "tap PlayButton", "tap ProceedButton", "tap NextButton", "drag 1 2 3 4 5 6 7 8 1", "up", "tap ConfirmButton", "tap BackGround", "wait 70")]
	public void EscapeGoesBack(string from, string to, params string[] path) {
		Do(path);
		Assert.Equal(from, Level);
		Do("key Escape");
		Assert.Equal(to, Level);
	}

	[Fact]
	public void SavedValuesComeBackAndAnAbsentKeyGivesTheDefault() {
		List<Vector3> route = new List<Vector3> { new Vector3(1, 2, 3), new Vector3(4.5f, 0, -6) };
		GamePlaySceneManager.Save("route", route);
		Assert.Equal(route, AIPlayer.Load<List<Vector3>>("route"));
		TraceMaker2.Save("laps", 4);
		Assert.Equal(4, PlayerCarScript.Load<int>("laps"));
		// An absent key gives the type's default: null for the list and 0 for the int.
		Assert.Null(AIPlayer.Load<List<Vector3>>("absent"));
		Assert.Equal(0, PlayerCarScript.Load<int>("absent"));
	}
}
