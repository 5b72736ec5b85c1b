/*
 * Traces routes on the city tracing scene by dragging through numbered checkpoints. The tests
 * check what TheDataStack receives, the warnings for a bad trace, and the buttons that clear or
 * confirm the route.
 */
using UnityEngine;
using Xunit;

public class TracingTests : Play {

	static TheDataStack Stack { get { return Get<TheDataStack>("DataStack"); } }

	[Fact]
	public void AValidLapHandsOnTheRouteForEachLapAndConfirmOpensTheButtonTutorial() {
		ToTracing();
		Do("drag 1 2 3 4 5 6 7 8 1", "up");
		// The route must hold two equal laps, so half its count is one lap.
		int lap = Stack.TrailPositions.Count / 2;
		Assert.True(lap > 100);
		Assert.Equal(Stack.TrailPositions.Count, Stack.TrailSpeeds.Count);
		Assert.Equal(Stack.TrailPositions.GetRange(0, lap), Stack.TrailPositions.GetRange(lap, lap));
		Assert.InRange(Stack.TrailPositions[lap - 1].x, 9.5f, 10);
		Assert.Contains(0.18f, Stack.TrailSpeeds);
		Do("tap ConfirmButton");
		Assert.Equal("ButtonTutorial", Level);
		Assert.Equal("Tracemark", PlayerPrefs.GetString("FromButton"));
	}

	[Fact]
	public void RedrawClearsTheRoute() {
		ToTracing();
		Do("drag 1 2 3 4 5 6 7 8 1", "up", "tap RedrawButton");
		Assert.Empty(Stack.TrailPositions);
		Assert.Null(GameObject.Find("ConfirmButton"));
		// A spline length of 0 means the drawn trail was cleared.
		Assert.Equal(0, Get<SplineTrailRenderer>("Pen").spline.Length());
	}

	[Fact]
	public void TheCarFollowsTheDrawnTrail() {
		ToTracing();
		Do("drag 1 2", "wait 0.5");
		Transform car = GameObject.Find("Car").transform;
		Assert.InRange(car.position.x, 11, 16);
		Assert.Equal(2, car.position.z, 2);
		Assert.True(car.forward == Vector3.right);
		Assert.Equal("Walk", car.GetComponent<Animation>().clip);
		Do("wait 3");
		Assert.InRange(car.position.x, 17.8f, 18);
		Assert.Equal("Idle", car.GetComponent<Animation>().clip);
	}

	[Theory]
	[InlineData("1 2 1", "Invalid Path")]
	[InlineData("1 8", "Wrong Direction")]
	[InlineData("1 BackGround", "Out of Track")]
	public void AWrongTraceIsShownAndUpClearsIt(string checkpoints, string warning) {
		ToTracing();
		Do("drag " + checkpoints);
		Assert.Equal(warning, GameObject.Find("New Text").GetComponent<TextMesh>().text);
		Do("up");
		Assert.Null(GameObject.Find("WarningSign"));
		Assert.Equal(0, Get<SplineTrailRenderer>("Pen").spline.Length());
		Assert.Null(GameObject.Find("ConfirmButton"));
	}

	[Fact]
	public void WithoutALapCountNoRouteIsHandedOn() {
		// Loading the level directly skips the setup that saves the lap count.
		Application.LoadLevel("TracingRoute_City");
		Engine.Frame();
		Do("drag 1 2 3 4 5 6 7 8 1");
		Assert.Empty(Stack.TrailPositions);
		Assert.Null(GameObject.Find("ConfirmButton"));
	}
}
