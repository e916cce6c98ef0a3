using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its state in statics, so scenes are never built in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class World
{
	// The scene as the start builds it, with nothing run yet.
	public static Scene Fresh() { return new Scene(); }

	// The scene after its start-up: every cloud computed and the atom showing element 118.
	public static Scene Loaded()
	{
		Scene scene = new Scene();
		Orbitals orbitals = scene.Get<Orbitals>("OrbitalRef");
		for (int i = 0; i < 200 && !orbitals.shellsAreReady; i++)
			scene.Frames(1);
		Assert.True(orbitals.shellsAreReady);
		scene.Frames(40);
		return scene;
	}

	// Runs the start's commands, as a user types them.
	public static void Do(this Scene scene, params string[] commands)
	{
		foreach (string command in commands)
			Program.Run(scene, command);
	}

	public static int Seconds(float seconds) { return (int)System.Math.Ceiling(seconds / Scene.Step) + 1; }

	public static int Count<T>(this GameObject go) where T : Component
	{
		return go.GetComponentsInChildren<T>().Count(c => c.gameObject != go);
	}
}
