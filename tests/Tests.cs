/*
 * Checks the game's scripts one behaviour at a time. Each test builds a scene with Scenes.Load and
 * runs frames with Engine.Step or Steps at .1 s each. It feeds axes, buttons and messages by hand,
 * then asserts on positions, lights, materials and printed sound lines. The constructor's
 * Engine.Reset empties the static state and sets Time.time to 0, so each test's time counts from
 * zero. Output captures what AudioSource prints, for the sound checks.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is static: the tests run one at a time, each from an empty scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScriptTests {

	public ScriptTests() {
		Engine.Reset();
	}

	static void Steps(int frames) {
		for (int i = 0; i < frames; i++)
			Engine.Step(.1f);
	}

	/// <summary>
	/// Console.Out is restored in finally, so it is put back even when run throws.
	/// </summary>
	static string Output(Action run) {
		StringWriter output = new StringWriter();
		TextWriter before = Console.Out;
		Console.SetOut(output);
		try {
			run();
		} finally {
			Console.SetOut(before);
		}
		return output.ToString();
	}

	/// <summary>
	/// Only x and y are compared, to three decimals; z is ignored.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) {
		Assert.Equal(expected.x, actual.x, 3);
		Assert.Equal(expected.y, actual.y, 3);
	}

	/// <summary>
	/// Each call makes a new object; the bell test relies on a stone that enters again being a
	/// repeat and a new stone not.
	/// </summary>
	static Collider Stone() {
		return new GameObject("Stone").AddComponent<Collider>();
	}

	static Chime Bell(int number) {
		return Object.FindObjectsOfType<Chime>().First(c => c.chime == number);
	}

	static void Ring(int bell, Collider stone) {
		Bell(bell).gameObject.SendMessage("OnTriggerEnter", stone);
	}

	[Fact]
	public void ClickedDotLeavesAWaveAndAPlatformThatLightsTheLogo() {
		Scenes.Load(0);
		// One frame first, so the scene's scripts have run Start before the click.
		Engine.Step(.1f);
		GameObject.Find("Dot").SendMessage("OnMouseDown");
		Steps(10);
		Assert.False(GameObject.Find("Dot"));
		Assert.Single(Object.FindObjectsOfType<Expand>());
		Assert.Equal(1 + 6, GameObject.Find("Bar").transform.localScale.x, 3);
		Steps(12);
		Assert.Equal(5, Object.FindObjectsOfType<Expand>().Length);
		Assert.InRange(GameObject.Find("EchoLight").light.intensity, .05f, 1);
		Steps(20);
		Assert.False(GameObject.Find("EchoLight"));
		Assert.False(GameObject.Find("P1"));
		Assert.Equal("final", GameObject.Find("echo 4").renderer.material.name);
		Assert.Equal(4.3f, GameObject.Find("IntroLight").light.intensity, 3);
	}

	[Fact]
	public void SoundWaveGrowsTurnsToAnEchoAndGoesAfterFiveSeconds() {
		Scenes.Load(0);
		GameObject.Find("Dot").SendMessage("OnMouseDown");
		GameObject wave = GameObject.Find("SoundWave(Clone)");
		Engine.Step(.05f);
		Assert.Equal((.4f, "wave"), (wave.transform.localScale.x, wave.renderer.material.name));
		Engine.Step(.05f);
		Assert.Equal(.2f, wave.transform.localScale.x, 3);
		Assert.Equal("echo", wave.renderer.material.name);
		// Time is .1 s here; 48 frames bring it to 4.9 and two more to 5.1, past five seconds.
		Steps(48);
		Assert.True(wave);
		Steps(2);
		Assert.False(wave);
	}

	[Fact]
	public void TitleMovesOnAfterTenSecondsAndTheExitLoadsTheNextScene() {
		Scenes.Load(0);
		// 99 frames reach 9.9 s, still scene 0; two more pass 10, and Step switches loadedLevel to
		// 1 and destroys scene 0.
		Steps(99);
		Assert.Equal(0, Application.loadedLevel);
		Steps(2);
		Assert.Equal(1, Application.loadedLevel);
		// No Main loop runs here, so the new scene is built by hand.
		Scenes.Load(1);
		GameObject.Find("Exit").SendMessage("OnTriggerEnter");
		Engine.Step(.1f);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void EndQuitsOnlyOnceTimePassesTen() {
		// Frames in an empty scene only advance Time.time, here to 9.9; .05 more gives 9.95, still
		// playing, and one more frame 10.05.
		Steps(99);
		Scenes.Load(2);
		Engine.Step(.05f);
		Assert.True(Application.isPlaying);
		Steps(1);
		Assert.False(Application.isPlaying);
	}

	[Fact]
	public void CameraIsPinnedAboveThePlayer() {
		Scenes.Load(1);
		GameObject.Find("Player").transform.position = new Vector3(3, 4, 0);
		Engine.Step(.1f);
		Vector3 camera = GameObject.Find("MainCamera").transform.position;
		// The player's (3, 4) raised by 2.5, with the camera's z of -100 kept.
		Assert.Equal((3f, 6.5f, -100f), (camera.x, camera.y, camera.z));
	}

	[Fact]
	public void FeetThatStopSpreadingPastTheThresholdTakeAStep() {
		Scenes.Load(1);
		Engine.Step(.1f);
		Input.SetAxis("Horizontal", .5f);
		// Closing from a squared spacing of .49 is no step; from .64 it is.
		foreach (float spacing in new[] { .7f, .5f, .8f, .5f }) {
			GameObject.Find("Bip01 R Foot").transform.position = new Vector3(spacing, 0, 0);
			Engine.Step(.1f);
		}
		Echo step = Assert.Single(Object.FindObjectsOfType<Echo>());
		Assert.Equal(('f', .65f), (step.c, step.time));
		Assert.Equal(.5f * .1f * 7, step.rigidbody.velocity.x, 4);
	}

	[Fact]
	public void RiseInVerticalSpeedIsAJumpAndAFallALanding() {
		Scenes.Load(1);
		Engine.Step(.1f);
		Rigidbody body = GameObject.Find("Player").rigidbody;
		// Vertical speed rising from 0 to 3 is a jump; dropping from 3 to 1.5 later is the
		// landing.
		body.velocity = new Vector3(0, 3, 0);
		Engine.Step(.1f);
		Assert.Equal('j', Assert.Single(Object.FindObjectsOfType<Echo>()).c);
		Steps(2);
		body.velocity = new Vector3(0, 1.5f, 0);
		Engine.Step(.1f);
		Echo landing = Object.FindObjectsOfType<Echo>().Last();
		Assert.Equal(('l', 11.9f), (landing.c, landing.time));
	}

	[Fact]
	public void BellEchoPlaysItsClipAndItsLightWidensFadesAndGoes() {
		Scenes.Load(1);
		Steps(2);
		Ring(7, Stone());
		Engine.Step(.1f);
		Echo echo = Assert.Single(Object.FindObjectsOfType<Echo>());
		Assert.Equal("m7", echo.audio.clip.name);
		Assert.Equal(6, echo.light.spotAngle, 3);
		Assert.Equal(1.8f * 1.8f, echo.light.intensity, 3);
		Steps(5);
		Assert.Equal(.9f * .9f, echo.light.intensity, 3);
		Steps(6);
		Assert.False(echo);
	}

	[Fact]
	public void RockHitLeavesAnEchoLastingItsSpeedChangeOverFiveAndGoes() {
		Scenes.Load(1);
		GameObject rock = (GameObject)Object.Instantiate(GameObject.Find("Player").GetComponent<Thrower>().rock, new Vector3(0, 0, 0), Quaternion.identity);
		// |(6, 8)| is 10 and |(3, 4)| is 5, so the echo lasts (10 − 5) / 5 = 1.
		rock.rigidbody.velocity = new Vector3(6, 8, 0);
		Engine.Step(.1f);
		rock.rigidbody.velocity = new Vector3(3, 4, 0);
		rock.SendMessage("OnCollisionEnter");
		Echo echo = Assert.Single(Object.FindObjectsOfType<Echo>());
		Assert.Equal(1, echo.time, 3);
		Engine.Step(.1f);
		Assert.False(rock);
		// The rock's echo is of kind 'r', which plays one of four clips.
		Assert.Contains(echo.audio.clip.name, new[] { "r1", "r2", "r3", "r4" });
	}

	[Fact]
	public void CursorStartsRightOfTheHandAndFollowsMouseAndCameraInsideTheView() {
		Scenes.Load(1);
		Engine.Step(.1f);
		Transform cursor = GameObject.Find("Crosshair(Clone)").transform;
		// The hand is at (0, 1), so the cursor starts one unit right of it.
		Near(new Vector3(1, 1, 0), cursor.position);
		Input.SetAxis("Mouse X", 2);
		Input.SetAxis("Mouse Y", .5f);
		Engine.Step(.1f);
		Near(new Vector3(3, 1.5f, 0), cursor.position);
		Input.SetAxis("Mouse X", 0);
		Input.SetAxis("Mouse Y", 0);
		// Moving the player 1 right carries the cursor the same 1, to (4, 1.5).
		GameObject.Find("Player").transform.position = new Vector3(1, 0, 0);
		Engine.Step(.1f);
		Near(new Vector3(4, 1.5f, 0), cursor.position);
		Input.SetAxis("Mouse X", 100);
		Input.SetAxis("Mouse Y", -100);
		Engine.Step(.1f);
		// The view reaches 5 × 1.6 either side of the camera at x = 1 and 5 below it at y = 2.5.
		Near(new Vector3(1 + 8 - .1f, 2.5f - 5 + .1f, 0), cursor.position);
	}

	[Fact]
	public void ChargedThrowGreysTheCursorAndThrowsTowardItAtSixteenTimesThePower() {
		Scenes.Load(1);
		Engine.Step(.1f);
		Input.SetButton("Fire1", true);
		Steps(5);
		Assert.Equal(.75f, GameObject.Find("Crosshair(Clone)").renderer.material.color.r, 3);
		Input.SetButton("Fire1", false);
		Engine.Step(.1f);
		// The cursor sits level with the hand and to its right, so the throw goes along +x: five
		// frames of charge give 8, fifteen give 16.
		Near(new Vector3(8, 0, 0), Object.FindObjectsOfType<EchoLocation>().Last().rigidbody.velocity);
		Input.SetButton("Fire1", true);
		Steps(15);
		Input.SetButton("Fire1", false);
		Engine.Step(.1f);
		Near(new Vector3(16, 0, 0), Object.FindObjectsOfType<EchoLocation>().Last().rigidbody.velocity);
	}

	[Fact]
	public void BellsRungInTheOrderOpenTheDoorAndOtherRingsDoNot() {
		Scenes.Load(1);
		Steps(2);
		Transform door = GameObject.Find("Door(Clone)").transform;
		Assert.Equal(10, door.position.x);
		Assert.Equal(new[] { 2f, 3, 4, 5 }, new[] { 3, 7, 1, 5 }.Select(n => Bell(n).transform.position.x));
		Collider stone = Stone();
		// Rings 1, 7, 3 miss the order 7, 1, 3, so the door stays down; the stone that rang bell 3
		// is destroyed.
		foreach (int bell in new[] { 1, 7, 3 })
			Ring(bell, bell == 3 ? stone : Stone());
		Steps(2);
		Assert.False(stone);
		Assert.Equal(0, door.position.y);
		// The same stone entering twice in a row rings once.
		Ring(1, Stone());
		stone = Stone();
		Ring(7, stone);
		Ring(7, stone);
		// The last three rings are 3, 1, 7 because the repeat of 7 was dropped; ringing 1 and then
		// 3 makes 7, 1, 3, and the door starts up, .1 after two frames.
		Assert.Equal(new[] { 3, 1, 7 }, GameObject.Find("Game").GetComponent<Game>().attempts);
		Ring(1, Stone());
		Ring(3, Stone());
		Steps(2);
		Assert.Equal(.1f, door.position.y, 3);
	}

	[Fact]
	public void DoorRisesThenPausesPlaysItsLastSoundOnceAndGoes() {
		Scenes.Load(1);
		Steps(2);
		GameObject door = GameObject.Find("Door(Clone)");
		door.GetComponent<Door>().Open();
		Steps(10);
		Assert.Equal(.5f, door.transform.position.y, 3);
		// Frames 11 to 125 print nothing; the pause and s2 come in frames 126 to 135.
		Assert.Equal("", Output(() => Steps(115)));
		Assert.Equal("Door(Clone) pauses\nDoor(Clone) plays s2\n", Output(() => Steps(10)));
		Assert.True(door);
		Steps(10);
		Assert.False(door);
	}

	[Fact]
	public void MusicPlaysEachClipInItsSlotAfterTwoSecondsOfSilence() {
		Scenes.Load(0);
		// The .05 s step puts later frames at 0.15, 0.25 and so on; 19 frames reach 1.95 s in
		// silence, the next 20 (to 3.95 s) play all four notes, 20 are quiet and 20 repeat them.
		Engine.Step(.05f);
		string silence = Output(() => Steps(19)), loop = Output(() => Steps(20)), pause = Output(() => Steps(20)), again = Output(() => Steps(20));
		string notes = "Music plays note 1\nMusic plays note 2\nMusic plays note 3\nMusic plays note 4\n";
		Assert.Equal(("", notes, "", notes), (silence, loop, pause, again));
	}
}
