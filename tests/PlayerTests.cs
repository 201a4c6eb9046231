/*
 * Checks the player in the Level scene. Nothing moves until a key hides the start panel. Arrows
 * and axes then walk in eight directions, with matching animation, sprite flip and footstep
 * sounds. The tests also cover the dash cooldown, capped health and its bar, the hurt-sound
 * interval, death stopping enemies until a key reloads the scene, the level's edge wall and the
 * camera. Most tests call Level with count 0, so the spawns make no enemies.
 */
using UnityEngine;
using Xunit;
using static Play;

public class PlayerTests {
	[Fact]
	public void TheStartPanelWaitsForAKeyBeforeThePlayerMoves() {
		Program.Load("Level");
		// Axis input alone does not start the game, so the hero stays at x 0.
		Run("Horizontal=1 10");
		Assert.True(Find<CanvasManager>().startGamePanel.gameObject.activeSelf);
		Assert.Equal(0, At(Hero).x);
		Run("RightArrow 10");
		Assert.False(Find<CanvasManager>().startGamePanel.gameObject.activeSelf);
		Assert.True(At(Hero).x > 0.5f);
	}

	[Fact]
	public void ArrowKeysAndAxesWalkInEightDirectionsAtTheRolledSpeed() {
		Level(count: 0);
		var animator = Hero.GetComponent<Animator>();
		Run("UpArrow LeftArrow 11");
		// 153.334 degrees at 3 * 0.02 * 65 units a second: ten steps of 0.078.
		Assert.Equal(-0.697, At(Hero).x, 2);
		Assert.Equal(0.350, At(Hero).y, 2);
		Assert.True(animator.GetBool("moving"));
		Assert.Equal(1, animator.GetInteger("moveDir"));
		Assert.True(Hero.GetComponentInChildren<SpriteRenderer>().transform.localScale.x < 0);
		Assert.True(Hero.grassMovement.isPlaying && Hero.soilMovement.isPlaying);
		var before = At(Hero);
		// Right and down move x by more than y, and moveDir turns from 1 to 3 while the sprite
		// flips back.
		Run("Horizontal=1 Vertical=-1 11");
		Assert.True(At(Hero).x - before.x > 0.5f && At(Hero).y - before.y < -0.25f);
		Assert.Equal(3, animator.GetInteger("moveDir"));
		Assert.True(Hero.GetComponentInChildren<SpriteRenderer>().transform.localScale.x > 0);
		// Two frames without input stop the walk animation and the footsteps.
		Run("2");
		Assert.False(animator.GetBool("moving"));
		Assert.False(Hero.grassMovement.isPlaying);
	}

	[Fact]
	public void DashGoesTheHeldWayThenWaitsForItsCooldown() {
		Level(count: 0);
		var panel = Find<DashAbilityPanel>();
		Run("RightArrow LeftShift");
		Assert.True(panel.highlightImage.enabled);
		Run("16");
		// 0.2 s (10 or 11 steps, as the float time falls) at 20 * 0.02 * 65 units a second, then one walking step.
		Assert.InRange(At(Hero).x, 5.1f, 5.9f);
		Assert.False(panel.highlightImage.enabled);
		Assert.InRange(panel.cooldownImage.fillAmount, 0.6f, 0.75f);
		// During cooldown the shift press does nothing. Six walking steps of 0.078 add at most
		// about 0.47, so x stays under 6.3, which a dash step of 0.52 would pass.
		Run("RightArrow LeftShift 6");
		Assert.InRange(At(Hero).x, 5.1f, 6.3f);
		// After 45 more frames the cooldown has run out and its fill is back to 0.
		Run("45");
		Assert.Equal(0, panel.cooldownImage.fillAmount);
		Run("RightArrow LeftShift 12");
		Assert.True(At(Hero).x > 10);
	}

	[Fact]
	public void HealthIsHurtAndHealedUpToItsMaxAndTheBarShowsIt() {
		Level(count: 0);
		var bar = Find<HpPanel>().hpBar;
		// The bar is 200 wide at 100 health, two per point, so 70 health shows as 140.
		Hero.reduceHealth(30);
		Run("1");
		Assert.Equal(140, bar.sizeDelta.x, 1);
		// Healing 50 from 70 stops at the maximum of 100, and the bar returns to 200.
		Hero.restoreHealth(50);
		Run("1");
		Assert.Equal(100, Hero.CurrentHealth);
		Assert.Equal(200, bar.sizeDelta.x, 1);
	}

	[Fact]
	public void TheHurtSoundWaitsItsIntervalBetweenHits() {
		Level(count: 0);
		Run("50");	// the interval counts from time 0 too
		Hero.reduceHealth(1);
		Assert.True(Hero.hurtAudio.isPlaying);
		// Twenty frames after a hit is too soon for the sound to replay, while 45 more frames is
		// enough.
		Run("20");
		Hero.reduceHealth(1);
		Assert.False(Hero.hurtAudio.isPlaying);
		Run("25");
		Hero.reduceHealth(1);
		Assert.True(Hero.hurtAudio.isPlaying);
	}

	[Fact]
	public void ThePlayersDeathEndsTheGameAndAKeyRestartsIt() {
		Level(prefab: 1, count: 1);
		// The hero is brought in range so the east enemy is chasing when the hero dies.
		Put(Hero, 8, 0);
		Run("10");
		var enemy = EastEnemy;
		Hero.reduceHealth(100);
		// The second blow lands on an already dead player.
		Hero.reduceHealth(100);
		Assert.True(GameManager.Instance.GameOver);
		Assert.True(Hero.deathAudio.isPlaying && Hero.deathParticle.isPlaying);
		Assert.False(Hero.enabled);
		Run("150");
		// After 150 frames the hero is put near the enemy, yet it holds its place for 50 more.
		Put(Hero, 6, 0);
		var stopped = At(enemy);
		Run("50");
		Assert.Equal(stopped, At(enemy));
		Assert.True(Find<GameOverPanel>());
		var manager = GameManager.Instance;
		// The key reloads the scene, creating a fresh GameManager and bringing the start panel
		// back.
		Run("RightArrow 2");
		Assert.NotSame(manager, GameManager.Instance);
		Assert.False(GameManager.Instance.GameOver);
		Assert.False(Find<GameOverPanel>());
		Assert.True(Find<CanvasManager>().startGamePanel.gameObject.activeSelf);
	}

	[Fact]
	public void TheLevelsBoundsStopThePlayer() {
		Level(count: 0);
		var bounds = Find<LevelBounds>().transform.Find("Bounds");
		Assert.Equal(LayerMask.NameToLayer("Outside"), bounds.gameObject.layer);
		// The Outside-layer wall copies the level polygon's points as an open edge.
		Assert.Equal(Find<LevelBounds>().GetComponent<PolygonCollider2D>().points, bounds.GetComponent<EdgeCollider2D>().points);
		Put(Hero, 15.5f, 0);
		Run("RightArrow 30");
		// Walking right from 15.5, the hero is stopped just short of the wall, between 15.6 and
		// 15.75.
		Assert.InRange(At(Hero).x, 15.6f, 15.75f);
	}

	[Fact]
	public void TheCameraFollowsThePlayer() {
		Level(count: 0);
		Put(Hero, 5, 2);
		Run("30");
		var camera = Camera.main.transform.position;
		// The camera takes the hero's x and y and keeps its z of -10.
		Assert.Equal(new Vector3(5, 2, -10), camera);
	}
}
