using UnityEngine;
using Xunit;

// The engine's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests {
	[Fact]
	public void AKeyPressHidesTheStartPanelAndEnablesThePlayer() {
		Engine.AddScene("Start", () => {
			var player = new GameObject("Player").AddComponent<Player>();
			player.feetPoint = player.transform;
			var canvas = new GameObject("Canvas").AddComponent<CanvasManager>();
			canvas.startGamePanel = (RectTransform)new GameObject("StartPanel", typeof(RectTransform)).transform;
			new GameObject("GameManager").AddComponent<GameManager>();
		});
		UnityEngine.SceneManagement.SceneManager.LoadScene("Start");
		Engine.Frame();
		Assert.False(GameManager.Instance.Player.enabled);
		Input.Hold("RightArrow");
		Engine.Frame();
		Input.ReleaseAll();
		Assert.True(GameManager.Instance.Player.enabled);
		Assert.False(CanvasManager.Instance.startGamePanel.gameObject.activeSelf);
	}
}
