using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: the tests run one at a time, each from an empty scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests {

	public JobTests() {
		Engine.Reset();
	}

	static void Steps(int frames) {
		for (int i = 0; i < frames; i++)
			Engine.Step(.1f);
	}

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

	[Fact]
	public void DoorRisesThenPausesPlaysItsLastSoundOnceAndGoes() {
		Scenes.Load(1);
		Steps(2);
		GameObject door = GameObject.Find("Door(Clone)");
		door.GetComponent<Door>().Open();
		Steps(10);
		Assert.Equal(.5f, door.transform.position.y, 3);
		string sounds = Output(() => Steps(125));
		Assert.Equal("Door(Clone) pauses\nDoor(Clone) plays s2\n", sounds.Replace("\r", ""));
		Assert.True(door);
		Steps(10);
		Assert.False(door);
	}
}
