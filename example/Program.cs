// The start: plays Unity's part. Loads a scene, then reads typed lines: keys (KeyCode names),
// buttons ("ButtonA") and axes ("Horizontal=1") to hold, a number of frames to run (1 when none), or
// "click" for the button of the panel shown; after each line it prints what a player would see.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Main loads one scene, then hands each input line to Run and prints the status it returns. Run
/// parses the whole line before it steps Engine, so every key, button, axis and click in a line
/// takes effect before the line's first frame. Status then reads the scene back through
/// FindObjectsOfType, which sees only active objects.
/// </summary>
public static class Program {
	public static void Main(string[] args) {
		Load(args.FirstOrDefault() ?? "Level");
		string line;
		while ((line = Console.ReadLine()) != null) {
			Console.WriteLine(Run(line));
		}
	}

	public static void Load(string scene) {
		// Register must come before LoadScene, which builds a scene by looking its name up among
		// the registered builders.
		Scenes.Register();
		Input.ReleaseAll();
		SceneManager.LoadScene(scene);
	}

	public static string Run(string line) {
		// Each line starts with nothing held, so a key typed again on the next line goes down
		// again and Input.anyKeyDown is true in that line's first frame.
		Input.ReleaseAll();
		int frames = 1;
		foreach (var word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
			var axis = word.Split('=');
			if (word == "click") {
				click();
			} else if (int.TryParse(word, out int count)) {
				// The last number in a line wins; 0 or a negative number runs no frame but still
				// reports the status.
				frames = count;
			} else if (axis.Length == 2 && float.TryParse(axis[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value)) {
				Input.SetAxis(axis[0], value);
			} else if (Enum.TryParse<KeyCode>(word, out _) || word.StartsWith("Button")) {
				Input.Hold(word);
			} else {
				// The line stops before any frame runs, but a click or keys from earlier words in
				// it have already taken effect; the next Run releases the keys.
				return "unknown word: " + word;
			}
		}
		for (int i = 0; i < frames; i++) {
			Engine.Frame();
		}
		return Status();
	}

	static void click() {
		var victory = UnityEngine.Object.FindObjectOfType<VictoryPanel>();
		// A victory panel takes precedence over a game over panel; when neither is active, a click
		// does nothing.
		if (victory) {
			victory.handlePlayAgain();
		} else if (UnityEngine.Object.FindObjectOfType<GameOverPanel>() is GameOverPanel gameOver) {
			gameOver.handleRestartGame();
		}
	}

	static string At(Component c) => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", c.transform.position.x, c.transform.position.y);

	static string Panels() {
		// A panel is listed while an active RectTransform carries its name, so a panel hidden with
		// SetActive(false) is left out.
		var shown = new[] { "StartGamePanel", "GameOverPanel", "VictoryPanel" }
			.Where(name => UnityEngine.Object.FindObjectsOfType<RectTransform>().Any(r => r.name == name));
		return "panels: " + (shown.Any() ? string.Join(", ", shown) : "none");
	}

	static string Status() {
		var time = "t=" + Time.time.ToString("F2", CultureInfo.InvariantCulture);
		// The Dummy scene builds no GameManager, so it is described from its own objects.
		if (SceneManager.GetActiveScene().name == "Dummy") {
			var dummy = UnityEngine.Object.FindObjectOfType<DummyPlayer>();
			return string.Join(" | ", time, $"dummy player {At(dummy)} hp {dummy.hp:F0}/{dummy.TotalHp:F0}",
				$"dummy enemy {At(UnityEngine.Object.FindObjectOfType<DummyEnemy>())}",
				$"trail obstacles {UnityEngine.Object.FindObjectsOfType<TrailObstacle>().Length}", Panels());
		}
		var manager = GameManager.Instance;
		var player = manager.Player;
		var pondPanel = UnityEngine.Object.FindObjectOfType<PondPanel>();
		var arrow = UnityEngine.Object.FindObjectOfType<PondNavigationArrow>();
		// The formula assumes a rotation about z only, whose angle is 2·atan2(z, w); for example,
		// z = w = 0.7071 gives 90 deg.
		var compass = arrow ? (2 * Math.Atan2(arrow.transform.rotation.z, arrow.transform.rotation.w) * 180 / Math.PI).ToString("F0") + " deg" : "hidden";
		var ponds = UnityEngine.Object.FindObjectsOfType<Pond>()
			.Select(p => At(p) + (p.Revitalized ? " revitalized" : $" {p.progressBar.sizeDelta.x:F0}%"));
		var enemies = manager.Enemies.Select(e => $"{e.GetType().Name} {At(e)} {(e.GetComponent<SpriteRenderer>().enabled ? "shown" : "hidden")} hp {e.CurrentHealth:F0}");
		var hazards = UnityEngine.Object.FindObjectsOfType<EnviroHazzard>().Where(h => h.GetComponent<SpriteRenderer>().enabled)
			.Select(h => h.GetType().Name + " " + At(h));
		return string.Join(" | ", time,
			$"player {At(player)} hp {player.CurrentHealth:F0}/{player.health:F0} {player.CurrentSurface.ToString().ToLower()} music {manager.mainMusic.volume:F2}",
			$"hp bar {UnityEngine.Object.FindObjectOfType<HpPanel>().hpBar.sizeDelta.x:F0} dash {UnityEngine.Object.FindObjectOfType<DashAbilityPanel>().cooldownImage.fillAmount:F2} ponds {pondPanel.pondCountText.text} nature {pondPanel.natureRepairedText.text} compass {compass}",
			"ponds: " + string.Join(", ", ponds), "enemies: " + string.Join(", ", enemies), "hazards: " + string.Join(", ", hazards), Panels());
	}
}
