/*
 * Drives an animator component and a hi-res frame generator through the stub engine loop. Each
 * test builds objects, starts work, moves simulated time with EngineLoop.Run or Step, and then
 * checks transforms, event counts, the time scale or logged output. xUnit makes a new instance for
 * each test, so the constructor's reset gives every test a fresh scene.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class AnimatorTests
{
	readonly CGameAnimator _A;
	public AnimatorTests() { TestWorld.Reset(); _A = TestWorld.Make<CGameAnimator>("Animator"); }

	/// <summary>
	/// Output equals input on 0..1, so each animation's progress is just elapsed time over its
	/// duration.
	/// </summary>
	static AnimationCurve Line() => AnimationCurve.Linear(0, 0, 1, 1);

	[Fact]
	public void KindsEndExactlyAtCurveEndAndStop()
	{
		_A._RotateCoinTime = 0.26f; _A._RotateCoinCurve = _A._FlightCurve = _A._ResizeCurve = Line();
		GameObject coin = new GameObject("Coin"), flyer = new GameObject("Flyer"), to = new GameObject("To"), box = new GameObject("Box");
		flyer.transform.position = new Vector3(-20, 10, 0);
		to.transform.position = new Vector3(30, -40, 0);
		_A.RotateCoin(coin);
		_A.Fly(flyer, to, 0.26f);
		_A.Resize(box, 0.5f, 0.26f);
		EngineLoop.Run(0.15f);
		// At 0.15 s into a 0.26 s flight from x -20 to 30, the flyer must lie strictly between the
		// two ends.
		Assert.InRange(flyer.transform.position.x, -19, 29);
		EngineLoop.Run(0.15f);
		// After 0.30 s in all, every 0.26 s animation has ended, so exact end values are expected.
		Assert.Equal(Quaternion.Euler(0, 360, 0), coin.transform.localRotation);
		Assert.Equal(to.transform.position, flyer.transform.position);
		Assert.Equal(new Vector3(0.5f, 0.5f, 0), box.transform.localScale);
		// Overwriting the end values and stepping once shows that finished animations no longer
		// write to the objects.
		flyer.transform.position = box.transform.localScale = Vector3.zero;
		EngineLoop.Step();
		Assert.Equal(Vector3.zero, flyer.transform.position);
		Assert.Equal(Vector3.zero, box.transform.localScale);
	}

	[Fact]
	public void FoldRaisesCompletedOnceAtTargetAndAnInterruptedFoldSnapsSilently()
	{
		_A._FoldTime = 0.3f; _A._FoldCurve = Line();
		int done = 0;
		_A._OnCompleted += () => done++;
		GameObject a = new GameObject("A"), b = new GameObject("B");
		_A.Fold(a, new Vector3(640, 0, 0));
		EngineLoop.Run(0.1f);
		Assert.InRange(a.transform.localPosition.x, 1, 639);
		// Starting a second fold jumps the unfinished first one straight to its target.
		_A.Fold(b, new Vector3(0, 200, 0));
		Assert.Equal(new Vector3(640, 0, 0), a.transform.localPosition);
		EngineLoop.Run(0.2f);
		// At 0.3 s after A began, A's snap has raised nothing and B, started at 0.1 s, is still
		// moving.
		Assert.Equal(0, done);
		EngineLoop.Run(0.11f);
		Assert.Equal(new Vector3(0, 200, 0), b.transform.localPosition);
		EngineLoop.Run(0.1f);
		Assert.Equal(1, done);
	}

	[Fact]
	public void F9SlowsTimeAndTakesFramesF10RestoresSpeed()
	{
		const int takes = 2;
		var gen = TestWorld.Make<CHiresAnimationGenerator>("Hires");
		gen._ScreenShotMaker = gen.gameObject.AddComponent<CScreenshotMaker>();
		gen._TimeScale = 0.5f;
		var log = new StringWriter();
		TextWriter stdout = Console.Out;
		Console.SetOut(log);
		Func<int> shots = () => log.ToString().Split("Screenshots available").Length - 1;
		try
		{
			for (int t = 1; t <= takes; t++)
			{
				Input.PressKey(KeyCode.F9);
				EngineLoop.Step();
				Assert.Equal(0.5f, Time.timeScale);
				EngineLoop.Run(1);
				// Each slowed take adds 15 "Screenshots available" lines in one second, and the
				// F10 half that follows adds none.
				Assert.Equal(15 * t, shots());
				Input.PressKey(KeyCode.F10);
				EngineLoop.Step();
				Assert.Equal(1, Time.timeScale);
				EngineLoop.Run(1);
				Assert.Equal(15 * t, shots());
			}
		}
		finally { Console.SetOut(stdout); }
	}
}
