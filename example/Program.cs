// The host's part: builds each scene's objects as the game's scenes hold them, runs the frames and plays the player's part.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Scenes {

	static AudioClip Clip(string name) {
		return new AudioClip { name = name };
	}

	/// <summary>
	/// Prefabs start inactive, so Find, FindObjectsOfType and Engine.Step pass them over; only the
	/// active "(Clone)" copies that Instantiate makes run.
	/// </summary>
	static GameObject Prefab(string name) {
		GameObject prefab = new GameObject(name);
		prefab.SetActive(false);
		return prefab;
	}

	// Hangs each named object under the one before it, starting at parent, and returns the last.
	static Transform Chain(Transform parent, params string[] names) {
		foreach (string name in names) {
			Transform child = new GameObject(name).transform;
			// Only the parent link is set and positions stay zero; with "Bip01", "Bip01 Pelvis",
			// "Bip01 Spine" it returns the spine, which the leg and arm chains below hang from.
			child.parent = parent;
			parent = child;
		}
		return parent;
	}

	/// <summary>
	/// Level 0 builds the title scene, 1 the playable one, and any other number just an End object;
	/// Main calls it after Step has destroyed the previous scene.
	/// </summary>
	public static void Load(int level) {
		if (level == 0) {
			GameObject wave = Prefab("SoundWave");
			wave.AddComponent<Renderer>().material = new Material { name = "wave" };
			wave.AddComponent<Expand>().echo = new Material { name = "echo" };
			GameObject platform = Prefab("Platform");
			PlatformExpand expand = platform.AddComponent<PlatformExpand>();
			expand.victim = new GameObject("Bar").transform;
			expand.soundWave = wave;
			expand.mat = new Material { name = "final" };
			DotClick dot = new GameObject("Dot").AddComponent<DotClick>();
			dot.soundwave = wave;
			dot.platform = platform;
			for (int i = 1; i <= 4; i++)
				new GameObject("echo " + i).AddComponent<Renderer>().material = new Material { name = "letter" };
			new GameObject("P1");
			new GameObject("EchoLight").AddComponent<Light>();
			GameObject introLight = new GameObject("IntroLight");
			introLight.AddComponent<Light>();
			GameObject title = new GameObject("Intro");
			title.AddComponent<intro>().introLight = introLight;
			title.AddComponent<NextLevel>();
			GameObject music = new GameObject("Music");
			music.AddComponent<AudioSource>();
			music.AddComponent<PlayMusic>().music = new[] { Clip("note 1"), Clip("note 2"), Clip("note 3"), Clip("note 4") };
		} else if (level == 1) {
			GameObject echo = Prefab("Echo");
			echo.AddComponent<Light>();
			echo.AddComponent<AudioSource>();
			echo.AddComponent<Rigidbody>();
			Echo sound = echo.AddComponent<Echo>();
			// Each clip field of Echo gets a clip of its own name.
			foreach (string clip in "r1 r2 r3 r4 f1 f2 f3 f4 jump land".Split(' '))
				typeof(Echo).GetField(clip).SetValue(sound, Clip(clip));
			// m needs room for twelve clips; the bell test expects bell 7 to play m7.
			for (int i = 0; i < 12; i++)
				sound.m[i] = Clip("m" + i);
			GameObject rock = Prefab("Rock");
			rock.AddComponent<Rigidbody>();
			rock.AddComponent<Collider>();
			rock.AddComponent<EchoLocation>().echo = echo;
			GameObject crosshair = Prefab("Crosshair");
			crosshair.AddComponent<Renderer>().material = new Material { name = "cursor" };

			GameObject player = new GameObject("Player");
			player.AddComponent<Rigidbody>();
			player.AddComponent<Footsteps>().echo = echo;
			Thrower thrower = player.AddComponent<Thrower>();
			thrower.rock = rock;
			thrower.crosshair = crosshair;
			Transform spine = Chain(player.transform, "Bip01", "Bip01 Pelvis", "Bip01 Spine");
			Chain(spine, "Bip01 L Thigh", "Bip01 L Calf", "Bip01 L Foot");
			Chain(spine, "Bip01 R Thigh", "Bip01 R Calf", "Bip01 R Foot");
			// Only the hand is placed, one unit up; the cursor test expects the crosshair to start
			// at (1, 1), just right of it.
			Chain(spine, "Bip01 Spine1", "Bip01 Spine2", "Bip01 Neck", "Bip01 R Clavicle", "Bip01 R UpperArm", "Bip01 R Forearm", "Bip01 R Hand").position = new Vector3(0, 1, 0);
			GameObject view = new GameObject("MainCamera");
			// The camera test expects this offset kept: a player at (3, 4) puts the camera at (3,
			// 6.5, -100).
			view.transform.position = new Vector3(0, 2.5f, -100);
			// Size 5 at aspect 1.6 makes the view reach 8 units either side and 5 up and down, the
			// box the cursor stays inside.
			view.AddComponent<Camera>().orthographicSize = 5;
			view.camera.aspect = 1.6f;
			view.AddComponent<CameraFollow>();

			GameObject bell = Prefab("Bell");
			bell.AddComponent<Collider>();
			bell.AddComponent<Chime>().echo = echo;
			GameObject door = Prefab("Door");
			Door opener = door.AddComponent<Door>();
			door.AddComponent<AudioSource>().clip = opener.s1 = Clip("s1");
			opener.s2 = Clip("s2");
			Game game = new GameObject("Game").AddComponent<Game>();
			// The tests expect bells 3, 7, 1, 5 at x 2 to 5, one unit apart from here, and the
			// door at x 10.
			game.transform.position = new Vector3(2, 0, 0);
			game.bell = bell;
			game.doorPrefab = door;
			game.bells = new[] { 3, 7, 1, 5 };
			// The door is expected to open once the last three rings match this order.
			game.order = new[] { 7, 1, 3 };
			new GameObject("Exit").AddComponent<EndStage>().transform.position = new Vector3(12, 0, 0);
		} else {
			new GameObject("End").AddComponent<End>();
		}
	}
}

public static class Program {
	const float dt = .1f;

	public static void Main() {
		Engine.Reset();
		int level = -1;
		IEnumerator<float> part = null;
		float wait = 0;
		while (Application.isPlaying) {
			// Step sets loadedLevel in the frame it destroys the old scene, so this pass builds
			// the new one and restarts the player's part from its start.
			if (level != Application.loadedLevel) {
				level = Application.loadedLevel;
				Console.WriteLine("loads scene " + level);
				Scenes.Load(level);
				part = Play(level).GetEnumerator();
				wait = 0;
			}
			// A yield of .5 skips about five frames of .1, and 0 takes the next frame; once Play
			// ends, MoveNext returns false and frames keep running.
			if ((wait -= dt) <= 0 && part.MoveNext())
				wait = part.Current;
			Engine.Step(dt);
		}
	}

	// The player's part in each scene: each number yielded is the seconds to wait, 0 for the next frame.
	static IEnumerable<float> Play(int level) {
		if (level == 0) {
			yield return .5f;
			GameObject.Find("Dot").SendMessage("OnMouseDown");
		}
		if (level != 1)
			yield break;
		yield return .5f;
		// Walks right, the feet moving apart and together.
		Rigidbody body = GameObject.Find("Player").rigidbody;
		Transform left = GameObject.Find("Bip01 L Foot").transform, right = GameObject.Find("Bip01 R Foot").transform;
		Input.SetAxis("Horizontal", 1);
		for (int i = 0; i < 20; i++) {
			// spread = |i % 10 − 5| × .2 runs 1, .8 … 0 … .8 and 1 again at i = 10, so the feet
			// close twice from a squared spacing of 1, more than the .64 from which the step test
			// already counts a step.
			float x = body.position.x + .1f, spread = Math.Abs(i % 10 - 5) * .2f;
			body.transform.position = new Vector3(x, 0, 0);
			left.position = new Vector3(x - spread / 2, 0, 0);
			right.position = new Vector3(x + spread / 2, 0, 0);
			yield return 0;
		}
		Input.SetAxis("Horizontal", 0);
		// Jumps, then lands.
		body.velocity = new Vector3(0, 5, 0);
		yield return .5f;
		body.velocity = new Vector3(0, 0, 0);
		yield return .5f;
		// Throws a rock into each bell in the order that opens the door, then one at the ground.
		foreach (int number in GameObject.Find("Game").GetComponent<Game>().order.Concat(new[] { -1 })) {
			// No bell is numbered -1, so the last pass gets null and aims at the ground.
			Chime bell = UnityEngine.Object.FindObjectsOfType<Chime>().FirstOrDefault(c => c.chime == number);
			Vector3 aim = bell ? bell.transform.position : new Vector3(2, -2, 0);
			Vector3 cursor = GameObject.Find("Crosshair(Clone)").transform.position;
			// One frame of mouse axis moves the cursor by that much, so this lands it on the
			// target.
			Input.SetAxis("Mouse X", aim.x - cursor.x);
			Input.SetAxis("Mouse Y", aim.y - cursor.y);
			yield return 0;
			Input.SetAxis("Mouse X", 0);
			Input.SetAxis("Mouse Y", 0);
			Input.SetButton("Fire1", true);
			yield return .5f;
			// GetButtonUp holds only until the next Step ends; in the throw test five frames of
			// charge throw at 8.
			Input.SetButton("Fire1", false);
			yield return 0;
			// Find returns the earliest active match, so earlier rocks must be gone by now.
			GameObject rock = GameObject.Find("Rock(Clone)");
			Console.WriteLine("a rock flies at " + rock.rigidbody.velocity);
			yield return .2f;
			if (bell) {
				bell.gameObject.SendMessage("OnTriggerEnter", rock.GetComponent<Collider>());
			} else {
				// Zeroing the speed makes the echo last the whole throw speed over five, 10 to 0
				// giving 2.
				rock.rigidbody.velocity = new Vector3(0, 0, 0);
				rock.SendMessage("OnCollisionEnter");
			}
			yield return 1;
		}
		for (GameObject door = GameObject.Find("Door(Clone)"); door; ) {
			Console.WriteLine("the door is at " + door.transform.position);
			yield return 3;
		}
		GameObject.Find("Exit").SendMessage("OnTriggerEnter");
	}
}
