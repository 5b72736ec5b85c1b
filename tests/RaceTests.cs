/*
 * Plays the city race and its results screen. Tests read the scene's scripts through Play's Get
 * and private fields through Field, and step time with Do("wait …") or Until with a time limit.
 * They check the countdown, the route each car follows, the finishing order against
 * GamePlaySceneManager.RankList, the score written to Output, the boost buttons' states and power,
 * and a few visual details.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using SpeedState = PlayerCarScript.SpeedState;

public class RaceTests : Play {

	/// <summary>
	/// Both properties look the object up by name again on each read.
	/// </summary>
	static GamePlaySceneManager Manager { get { return Get<GamePlaySceneManager>("GameSceneManager"); } }
	static PlayerCarScript Car { get { return Get<PlayerCarScript>("MyPlayer"); } }

	[Fact]
	public void TheRaceCountsDownDrivesEveryCarOnItsRouteAndRanksThemAsTheyFinish() {
		ToRace();
		float start = Time.time;
		GamePlaySceneManager manager = Manager;
		List<Vector3> route = GameObject.Find("DataStack").GetComponent<TheDataStack>().TrailPositions;
		AIData data = Get<AIData>("AIData");
		MonoBehaviour[] cars = { Car, Get<AIPlayer>("Opponent1"), Get<AIPlayer>("Opponent2"), Get<AIPlayer>("Opponent3") };
		Renderer board = Get<Renderer>("ThreeTwoOneBoard");
		// The board is checked half a second into each count. At 0.5, 1.5, 2.5 and 3.5 seconds it
		// must show ThreeTwoOne3 down to ThreeTwoOne0, and by 4.5 seconds it must be inactive.
		Do("wait 0.5");
		for (int i = 3; i >= 0; i--) {
			Assert.Equal("ThreeTwoOne" + i, board.material.mainTexture.name);
			Do("wait 1");
		}
		Assert.False(board.gameObject.activeSelf);
		Assert.Contains(route, p => Vector3.Distance(p, cars[0].transform.position) < 0.5f);
		// Assert.Same requires the very list stored in AIData, not an equal copy.
		Assert.Same(data.VecDic2["City"], Field<List<Vector3>>(cars[2], "myPoints"));
		List<string> order = new List<string>();
		float finish = 0;
		// A car counts as finished once its private Go flag is false. Names are recorded in the
		// order first seen, and finish is set on the first check that finds pushAccomplishments in
		// Output.
		Until(() => {
			foreach (MonoBehaviour car in cars)
				if (!Field<bool>(car, "Go") && !order.Contains(car.name))
					order.Add(car.name);
			if (finish == 0 && Output.Contains("pushAccomplishments"))
				finish = Time.time;
			return Level == "FinalScene";
		}, 80);
		int ms = int.Parse(Regex.Match(Output, @"pushAccomplishments\((\d+), LEVEL_1\)").Groups[1].Value);
		// The reported milliseconds must match the elapsed time, with up to 20 ms allowed. For
		// example, a finish 30 s after start must report between 30000 and 30020.
		Assert.InRange(ms, (finish - start) * 1000, (finish - start) * 1000 + 20);
		Assert.Equal(order, manager.RankList);
		Assert.Equal(4, order.Count);
		Assert.NotEqual("MyPlayer", order[3]);
		for (int n = 1; n <= 3; n++)
			Assert.Equal(Field<Dictionary<string, List<Vector3>>>(data, "VecDic" + n)["City"].Count - 1, Field<int>(cars[n], "Index"));
		Assert.DoesNotContain("Exception", Output);
	}

	[Fact]
	public void TheResultsShowThePlaceAndTheOpponentsAndTheirButtonsWork() {
		ToRace();
		GamePlaySceneManager manager = Manager;
		Until(() => Level == "FinalScene", 80);
		Do("wait 0.1");
		Assert.Single(Regex.Matches(Output, "Level FinalScene"));
		int place = manager.RankList.IndexOf("MyPlayer");
		Assert.Equal(new[] { "1st", "2nd", "3rd", "4th" }[place], Get<TextMesh>("YouFinished").text);
		// Find sees only active objects, so the player's own Rank row must be hidden.
		Assert.Null(GameObject.Find("Rank" + (place + 1)));
		Assert.Null(GameObject.Find("GameSceneManager"));
		Dictionary<char, string> names = new Dictionary<char, string> { { '1', "Mark" }, { '2', "Joffrey" }, { '3', "Randall" } };
		for (int i = 0; i < 4; i++)
			if (i != place)
				Assert.Equal(names[manager.RankList[i][8]], GameObject.Find("Rank" + (i + 1)).transform.Find("RankText").GetComponent<TextMesh>().text);
		Do("tap HighScoresButton");
		Assert.Contains("ShowLeaderboardsRequested", Output);
		Assert.Equal("HighScores2", Get<Renderer>("HighScoresButton").material.mainTexture.name);
		Do("tap RestartButton");
		Assert.Equal("TracingRoute_City", Level);
	}

	[Theory]
	[InlineData(0, "1st")]
	[InlineData(1, "2nd")]
	[InlineData(2, "3rd")]
	[InlineData(3, "4th")]
	public void EachPlaceHasItsName(int place, string name) {
		ToRace();
		List<string> ranks = new List<string> { "Opponent1", "Opponent2", "Opponent3" };
		ranks.Insert(place, "MyPlayer");
		Manager.RankList = ranks;
		Until(() => Level == "FinalScene", 4);
		Do("wait 0.1");
		Assert.Equal(name, Get<TextMesh>("YouFinished").text);
		// Each place moves MyPlace down 1.5 from y 7. For example, place 2 puts it at (10, 4, 0).
		Assert.Equal(GameObject.Find("MyPlace").transform.position, new Vector3(10, 7 - 1.5f * place, 0));
	}

	[Fact]
	public void EachButtonWorksOnlyFromItsStateAndItsPowerStopsAt105ThenRefills() {
		ToRace();
		PlayerCarScript car = Car;
		// At normal speed these two buttons must do nothing, and ABS power stays at its full 255.
		Do("tap ABSButton", "tap TractionButton");
		Assert.Equal(SpeedState.MyRealSpeed, car.CarSpeedState);
		Assert.Equal(255, Field<float>(car, "Power_ABS"));
		for (int i = 0; i < 4; i++) {
			car.CarSpeedState = SpeedState.MyRealSpeed;
			Do("tap EcoBoostButton");
			Assert.Equal(SpeedState.EcoBoost, car.CarSpeedState);
		}
		float power = Field<float>(car, "Power_Ecoboost");
		// Four boosts must leave power between 105 and 108. The button's alpha shows power out of
		// 255, and one second later power must have risen by 15.
		Assert.InRange(power, 105, 108);
		Assert.Equal(power / 255, Get<Renderer>("EcoBoostButton").material.color.a, 3);
		Do("wait 1");
		Assert.Equal(power + 15, Field<float>(car, "Power_Ecoboost"), 2);
	}

	[Fact]
	public void AbsAndTractionZonesSlowTheCarAndTheirButtonsBoostItUntilItLeaves() {
		ToRace();
		PlayerCarScript car = Car;
		// The ABS zone is left by the Traction button and the traction zone by the ABS button.
		// Each zone reacts only to its own button and returns to normal speed within 5 seconds.
		Until(() => car.CarSpeedState == SpeedState.SpeedDownABS, 10);
		Do("tap TractionButton");
		Assert.Equal(SpeedState.SpeedDownABS, car.CarSpeedState);
		Do("tap ABSButton");
		Assert.Equal(SpeedState.SpeedUpABS, car.CarSpeedState);
		Until(() => car.CarSpeedState == SpeedState.MyRealSpeed, 5);
		Assert.True(Get<AudioSource>("DriftMusic").isPlaying);
		Assert.StartsWith("LeftMoto", car.renderer.material.mainTexture.name);
		Until(() => car.CarSpeedState == SpeedState.SpeedDownTrac, 20);
		Do("tap ABSButton");
		Assert.Equal(SpeedState.SpeedDownTrac, car.CarSpeedState);
		Do("tap TractionButton");
		Assert.Equal(SpeedState.SpeedUpTrac, car.CarSpeedState);
		Until(() => car.CarSpeedState == SpeedState.MyRealSpeed, 5);
	}

	[Fact]
	public void ThePointerSwingsThePivotTurnsAndTheFrameRateShows() {
		Do("tap HowToPlay", "wait 1");
		// The pointer's x swings as 7 + sin(time).
		Assert.Equal(7 + Mathf.Sin(Time.time), GameObject.Find("Pointer").transform.position.x, 3);
		Program.Boot();
		ToRace();
		Transform pivot = GameObject.Find("Pivot").transform;
		Vector3 before = pivot.forward;
		Do("wait 1");
		// The pivot must turn 30 degrees about y in one second.
		Assert.True(Quaternion.Euler(0, 30, 0) * before == pivot.forward);
		Assert.Contains("60.0 fps", GUI.labels);
	}
}
