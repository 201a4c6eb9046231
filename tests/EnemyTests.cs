/*
 * Checks enemies in the Level scene through Play's helpers. Each test first narrows the prefabs to
 * one and sets every spawn's count, then presses the start key. Spawns replace each dead enemy
 * while the game goes on, and enemies chase only within range. The hidden common enemy wakes when
 * touched, then chases, shoots and turns on other enemies. A dying enemy leaves the list at once,
 * but its object is removed only after a delay.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class EnemyTests {
	static System.Collections.Generic.List<Enemy> Enemies => GameManager.Instance.Enemies;

	[Fact]
	public void SpawnsMakeTheirCountAndOneForEachDeathWhileThePondLivesAndTheGameGoesOn() {
		Level(prefab: 1, count: 2);
		// Two spawns of two each give four enemies.
		Assert.Equal(4, Enemies.Count);
		EastEnemy.reduceHealth(100);
		// The kill is replaced at once, so the count holds at four.
		Assert.Equal(4, Enemies.Count);
		Revitalize(East<Pond>());
		Run("1");
		// The revitalized area killed the east enemies, and their spawn makes no more.
		Assert.Equal(2, Enemies.Count);
		// Once the player is dead, the next kill is not replaced and one enemy is left.
		Hero.reduceHealth(1000);
		Enemies[0].reduceHealth(100);
		Assert.Single(Enemies);
	}

	[Fact]
	public void AnEnemyChasesItsTargetOnlyWithinDetectionRange() {
		Level(prefab: 1, count: 1);
		var enemy = EastEnemy;
		Run("20");
		// With the hero at the origin, the east enemy is out of range and stays at its spawn point
		// (12, 2).
		Assert.Equal(new Vector2(12, 2), At(enemy));
		Put(Hero, 8, 0);
		Run("20");
		// At (8, 0) the hero is about 4.5 from the enemy, so it comes in range and the enemy
		// closes in.
		Assert.True(Vector2.Distance(At(enemy), At(Hero)) < 4.3f);
	}

	[Fact]
	public void ACommonEnemyWaitsHiddenUntilTouchedThenChasesAndShootsThePlayer() {
		Level(prefab: 0, count: 1);
		var enemy = EastEnemy;
		Put(Hero, 10.5f, 2);
		Run("50");
		// At 1.5 units away the hero does not touch the enemy, so for 50 frames it neither moves,
		// shows nor hurts.
		Assert.Equal(new Vector2(12, 2), At(enemy));
		Assert.False(enemy.GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(100, Hero.CurrentHealth);
		// Half a unit away the two touch, which wakes the enemy.
		Put(Hero, 11.5f, 2);
		Run("1");
		Assert.True(enemy.GetComponent<SpriteRenderer>().enabled);
		Run("10");
		Assert.True(At(enemy).x < 11.9f);
		// Ten frames are enough for exactly one shot to land.
		Assert.Equal(100 - enemy.damage, Hero.CurrentHealth);
	}

	[Fact]
	public void ACommonEnemyTargetsTheNearestOtherEnemyAndHurtsIt() {
		Level(prefab: 0, count: 2);
		// These are the two enemies of the east spawn.
		var pair = Enemies.Where(e => e.transform.position.x > 0).ToArray();
		Put(Hero, 11.5f, 2);
		Run("2");
		Assert.Same(pair[1], pair[0].Target);
		Assert.Same(pair[0], pair[1].Target);
		// With the hero ignored, their attacks land on each other, taking at least one below 30
		// health.
		Assert.True(pair[0].CurrentHealth < 30 || pair[1].CurrentHealth < 30);
	}

	[Fact]
	public void AShotFliesItsMaxDistanceWhenItHitsNothing() {
		Level(prefab: 0, count: 1);
		var enemy = EastEnemy;
		// The hero is put below the enemy so the shot aims there. The hero is then moved away
		// before any frame runs, leaving the shot's path empty.
		Put(Hero, 12, -0.5f);
		enemy.handleAttack();
		var shot = Find<Shot>();
		Put(Hero, 0, 0);
		Vector2 last = At(shot);
		// A destroyed shot compares false, so the loop ends with last at the shot's final
		// position.
		while (shot) {
			last = At(shot);
			Run("1");
		}
		// Measured from the enemy's spawn point (12, 2), the flight must fall within 0.2 of
		// maxShotDistance.
		Assert.InRange(Vector2.Distance(new Vector2(12, 2), last), enemy.maxShotDistance - 0.2f, enemy.maxShotDistance);
		Assert.Equal(100, Hero.CurrentHealth);
	}

	[Fact]
	public void TouchingAnEnemyHurtsThePlayerOncePerEntry() {
		Level(prefab: 1, count: 1);
		Put(Hero, 9, 1);
		Run("100");
		Assert.True(Vector2.Distance(At(EastEnemy), At(Hero)) < 0.5f);
		// A hundred frames of staying in contact cost only one hit of 10.
		Assert.Equal(90, Hero.CurrentHealth);
	}

	[Fact]
	public void AnEnemyDiesOnceIsReplacedAndGoesAfterItsDelay() {
		Level(prefab: 1, count: 1);
		var enemy = EastEnemy;
		enemy.reduceHealth(30);
		enemy.reduceHealth(30);
		Assert.DoesNotContain(enemy, Enemies);
		// The dead enemy is dropped from the list and a new one spawns, so two spawns of one each
		// still give two.
		Assert.Equal(2, Enemies.Count);
		Assert.True(enemy.deathAudio.isPlaying);
		Assert.True(enemy.GetComponent<Animator>().GetBool("dead"));
		// The dead body lingers for 20 frames and is gone by 30.
		Run("20");
		Assert.True(enemy);
		Run("10");
		Assert.False(enemy);
	}
}
