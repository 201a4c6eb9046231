/*
 * Loads the Dummy scene and drives it with typed lines. One test checks that the player walks, is
 * held inside its area, leaves eight or nine trail obstacles the enemy never stands in, and is
 * then caught. The other checks that two hits of 10 show the game-over panel once, and that a
 * third hit does not show it again after it is hidden.
 */
using UnityEngine;
using Xunit;
using static Play;

public class DummyTests {
	[Fact]
	public void TheDummyPlayerWalksInsideItsAreaDropsATrailAndIsFollowed() {
		Program.Load("Dummy");
		var player = Find<DummyPlayer>();
		var enemy = Find<DummyEnemy>();
		Run("D 20");
		Assert.Equal(2, At(player).x, 3);
		Run("D 20");
		// The second twenty frames move the player much less than the first, so x settles between
		// 2.35 and 2.5.
		Assert.InRange(At(player).x, 2.35f, 2.5f);
		Run("W 80");
		Assert.InRange(At(player).y, 4.85f, 5);
		Assert.InRange(All<TrailObstacle>().Length, 8, 9);
		Assert.True(At(enemy).x > -4);
		foreach (var trail in All<TrailObstacle>()) {
			Assert.False(trail.GetComponent<Collider2D>().OverlapPoint(At(enemy)));
		}
		Run("150");
		Assert.True(Vector2.Distance(At(enemy), At(player)) < 0.5f);
	}

	[Fact]
	public void DamageShowsTheGameOverPanelOnceAtZeroHp() {
		Program.Load("Dummy");
		var player = Find<DummyPlayer>();
		player.applyDamage(10);
		Assert.False(Find<GameOverPanel>());
		player.applyDamage(10);
		var panel = CanvasManager.Instance.gameOverPanel.gameObject;
		Assert.True(panel.activeSelf);
		panel.SetActive(false);
		player.applyDamage(10);
		Assert.False(panel.activeSelf);
	}
}
