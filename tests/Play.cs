using System.Linq;
using UnityEngine;

// The engine's state is static: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's scenes as a player does: typed lines, frames run.</summary>
static class Play {
	public static Player Hero => GameManager.Instance.Player;

	/// <summary>Loads the Level and presses a key to start; with a prefab index every spawn makes that enemy, count of them.</summary>
	public static void Level(int prefab = -1, int count = 2) {
		Program.Load("Level");
		var manager = GameManager.Instance;
		if (prefab >= 0) {
			manager.enemyPrefabs = new[] { manager.enemyPrefabs[prefab] };
		}
		foreach (var spawn in All<Spawn>()) {
			spawn.count = count;
		}
		Run("RightArrow");
		Run("1");
	}

	public static string Run(string line) => Program.Run(line);
	public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
	public static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();
	public static T East<T>() where T : Component => All<T>().First(c => c.transform.position.x > 0);
	public static Enemy EastEnemy => GameManager.Instance.Enemies.First(e => e.transform.position.x > 0);
	public static Vector2 At(Component c) => c.transform.position;

	public static void Put(Component c, float x, float y) {
		c.transform.position = new Vector3(x, y);
	}

	public static void Revitalize(Pond pond) {
		Put(Hero, pond.transform.position.x, 0);
		for (int i = 0; i < 400 && !pond.Revitalized; i++) {
			Run("1");
		}
	}
}
