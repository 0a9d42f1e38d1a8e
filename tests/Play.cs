using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the engine stand-in frame by frame, as the start does, without the wall clock.
static class Play {
	public static Level Open(int index = 0) {
		Input.held = new HashSet<string>();
		Level.Open(index);
		Frames(2);
		return Level.current;
	}

	// Builds a small scene as a designer's would hold it, then runs its first frame.
	public static void Scene(Action build) {
		Input.held = new HashSet<string>();
		Time.timeScale = 1f;
		Engine.loader = index => build();
		Engine.Load(0);
		Frames(1);
	}

	public static void Frames(int count) {
		for (int i = 0; i < count; i++) {
			Engine.Step();
		}
	}

	public static void Seconds(float seconds) => Frames((int)MathF.Ceiling(seconds / (Engine.frameTime * Time.timeScale)) + 1);

	public static void Press(params string[] keys) {
		Input.held = keys.ToHashSet();
		Engine.Step();
		Input.held = new HashSet<string>();
		Engine.Step();
	}

	public static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
		Assert.True((expected - actual).magnitude < tolerance, $"expected {expected}, got {actual}");
}
