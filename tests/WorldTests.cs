/*
 * Checks the world of the Level scene through Play's helpers. Standing in a pond revitalizes it,
 * which clears the east side's hazards and raises and then heals health. It also fades in the
 * restored art, updates the pond panel and, for the last pond, shows victory. The remaining tests
 * cover the pond compass, surface footsteps and music, damage areas, popup spikes, slowdown areas,
 * restored nature objects and drifting decor.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class WorldTests {
	/// <summary>
	/// Reads the sprite color of the named child, used to follow its alpha as it fades.
	/// </summary>
	static Color Tint(Component c, string child) => c.transform.Find(child).GetComponent<SpriteRenderer>().color;

	[Fact]
	public void StandingInAPondRevitalizesItAndThenHeals() {
		Level(count: 0);
		var pond = East<Pond>();
		var damageArea = East<DamageAreaEH>();
		Put(Hero, 10, 0);
		Run("125");
		// After 125 frames in the pond its progress bar is 50 wide.
		Assert.Equal(50, pond.progressBar.sizeDelta.x, 0);
		Revitalize(pond);
		Assert.False(pond.progressBar.gameObject.activeInHierarchy);
		Assert.Single(pond.GetComponentsInChildren<ParticleSystem>());
		Assert.True(pond.revitalizeAudio.isPlaying && pond.pondMusicAudio.isPlaying && !pond.pondBuzzAudio.isPlaying);
		Assert.True(pond.pondMusicAudio.volume < 0.1f);
		Assert.True(pond.revitalizedAreaSprite.GetComponent<RevitalizedArea>().Revitalized);
		// Revitalizing raises the hero's health to 110.
		Assert.Equal(110, Hero.health);
		// No popup spike remains on the east side.
		Assert.DoesNotContain(All<PopupSpikeEH>(), h => h.transform.position.x > 0);
		// Twenty-five frames later the fades are halfway, at alpha 0.5.
		Run("25");
		Assert.Equal("1/2", Find<PondPanel>().pondCountText.text);
		Assert.Equal(0.5f, damageArea.restoreObject.GetComponent<SpriteRenderer>().color.a, 1);
		Assert.Equal(0.5f, pond.revitalizedAreaSprite.color.a, 1);
		Run("30");
		// Thirty frames later the damage area is destroyed, while its restored object stays.
		Assert.False(damageArea);
		Assert.True(damageArea.restoreObject);
		Assert.Equal(1, pond.pondMusicAudio.volume);
		Hero.reduceHealth(20);
		Run("50");
		// From 90 the hero heals to 100 in 50 frames, and to 110 in 100 more.
		Assert.Equal(100, Hero.CurrentHealth, 0);
		Run("100");
		Assert.Equal(110, Hero.CurrentHealth);
	}

	[Fact]
	public void TheHpPanelWidensOnceItsResizingTimeHasPassed() {
		Level(count: 0);
		var panel = Find<HpPanel>().GetComponent<RectTransform>();
		Revitalize(East<Pond>());
		Run("25");
		Assert.Equal(200, panel.sizeDelta.x);
		Run("30");
		// The panel widens from 200 to 220, a tenth more, in step with health going from 100 to
		// 110.
		Assert.Equal(220, panel.sizeDelta.x, 1);
	}

	[Fact]
	public void TheLastPondShowsTheVictoryPanelAndPlayAgainReloads() {
		Level(count: 0);
		Revitalize(East<Pond>());
		Assert.False(Find<VictoryPanel>());
		Revitalize(All<Pond>().First(p => !p.Revitalized));
		Run("1");
		Assert.True(Find<VictoryPanel>());
		Assert.Equal("2/2", Find<PondPanel>().pondCountText.text);
		Assert.False(Find<PondNavigationArrow>());
		// Play again reloads the scene, so the pond count starts over at 0.
		Run("click");
		Assert.Equal(0, GameManager.Instance.PondsRevitalized);
		Assert.False(Find<VictoryPanel>());
	}

	[Fact]
	public void TheCompassPointsAtTheNearestPondNotYetRevitalized() {
		Level(count: 0);
		var arrow = Find<PondNavigationArrow>().transform;
		foreach (var x in new[] { 3, -3 }) {
			Put(Hero, x, 0);
			Run("1");
			// The heading runs from the arrow's screen position, turned into world space, to the
			// pond on the hero's side.
			var heading = All<Pond>().First(p => p.transform.position.x * x > 0).transform.position - Camera.main.ScreenToWorldPoint(arrow.position);
			heading.Normalize();
			var pointing = arrow.rotation * Vector3.up;
			// A dot product above 0.999 means the arrow is within about 2.6 degrees of the
			// heading.
			Assert.True(pointing.x * heading.x + pointing.y * heading.y > 0.999f);
		}
	}

	[Fact]
	public void AreasSetTheFootstepsAndMusicAndARevitalizedOneKillsEnemies() {
		Level(prefab: 1, count: 1);
		Put(Hero, 7, 0);
		Run("25");
		// At (7, 0) the hero stands on soil, where its footsteps play at 0.2 and the main music at
		// 0.5.
		Assert.Equal(Player.SURFACE.SOIL, Hero.CurrentSurface);
		Assert.Equal(0.2f, Hero.soilMovement.volume);
		Assert.Equal(0.5f, GameManager.Instance.mainMusic.volume, 2);
		var enemy = EastEnemy;
		Revitalize(East<Pond>());
		Run("10");
		// Once the area is revitalized the ground counts as grass, the music rises to 0.8 and the
		// enemy standing in it is dead.
		Assert.Equal(Player.SURFACE.GRASS, Hero.CurrentSurface);
		Assert.Equal(0.2f, Hero.grassMovement.volume);
		Assert.Equal(0.8f, GameManager.Instance.mainMusic.volume, 2);
		Assert.True(enemy.Dead);
	}

	[Fact]
	public void ADamageAreaIsArmedAtTheFirstTouchAndHurtsEachInterval() {
		Level(count: 0);
		Run("50");	// the interval counts from time 0 too
		var area = East<DamageAreaEH>();
		// The area's sprite stays hidden until it is first touched.
		Assert.False(area.GetComponent<SpriteRenderer>().enabled);
		Put(Hero, 7, -2);
		Run("1");
		Assert.True(area.GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(95, Hero.CurrentHealth);
		Run("33");
		// Touching it costs 5, and 33 more frames inside cost 10 more.
		Assert.Equal(85, Hero.CurrentHealth);
	}

	[Fact]
	public void APopupSpikeShowsAndHidesAndHurtsOncePerShowing() {
		Level(count: 0);
		var spike = East<PopupSpikeEH>().GetComponent<SpriteRenderer>();
		Put(Hero, 10, -3);
		Run("100");
		Assert.True(spike.enabled);
		// One showing costs 5 health even though the hero stays on the spike.
		Assert.Equal(95, Hero.CurrentHealth);
		Run("60");
		Assert.False(spike.enabled);
		Run("150");
		Assert.True(spike.enabled);
		// The next showing costs another 5.
		Assert.Equal(90, Hero.CurrentHealth);
	}

	[Fact]
	public void ASlowdownAreaSlowsThePlayerAndEnemiesUntilTheyLeave() {
		Level(prefab: 1, count: 1);
		Put(Hero, 7, 2);
		Run("2");
		Assert.Equal(1.5f, Hero.Speed);
		Put(Hero, 0, 0);
		Run("2");
		Assert.Equal(3, Hero.Speed);
		var enemy = EastEnemy;
		Put(enemy, 7, 2);
		Run("2");
		// The enemy's speed is halved, and its navigation agent's maxSpeed follows.
		Assert.Equal(enemy.DefaultSpeed * 0.5f, enemy.Speed);
		Assert.Equal(enemy.Speed, enemy.GetComponent<PolyNavAgent>().maxSpeed);
		Put(Hero, 7, 2);
		Run("2");
		// The hero is slowed again while the enemy is still inside.
		Assert.Equal(1.5f, Hero.Speed);
		Put(enemy, 12, -2);
		Run("2");
		// Moving the enemy out restores its speed, whatever the hero does.
		Assert.Equal(enemy.DefaultSpeed, enemy.Speed);
	}

	[Fact]
	public void ANatureObjectIsRestoredAndCountedOnce() {
		Level(count: 0);
		var flower = All<EnviroObject>().First(o => o.transform.position.y > 0);
		Put(Hero, 0, 3);
		Run("25");
		// After 25 frames the flower is half restored, shown as 50% and as both tints at alpha
		// 0.5.
		Assert.Equal("50%", Find<PondPanel>().natureRepairedText.text);
		Assert.Equal(0.5f, Tint(flower, "corrupted").a, 1);
		Assert.Equal(0.5f, Tint(flower, "restored").a, 1);
		Put(Hero, 0, 0);
		Run("50");
		Put(Hero, 0, 3);
		Run("2");
		// Returning to the restored flower does not count it a second time.
		Assert.Equal(1, GameManager.Instance.ObjRepaired);
		Assert.Equal(1, Tint(flower, "restored").a, 1);
	}

	[Fact]
	public void DecorDriftsAndSpins() {
		Level(prefab: 1, count: 1);
		var cloud = Find<Mover>();
		var rotator = Find<Rotator>().transform;
		float x = cloud.transform.position.x;
		// For a rotation about z alone, 2 * atan2(z, w) is the turn angle.
		float angle = 2 * Mathf.Atan2(rotator.rotation.z, rotator.rotation.w) * Mathf.Rad2Deg;
		Run("20");
		// The cloud drifts 0.2 in 20 frames, and the rotator turns 20 degrees.
		Assert.Equal(x + 0.2f, cloud.transform.position.x, 3);
		Assert.Equal(angle + 20, 2 * Mathf.Atan2(rotator.rotation.z, rotator.rotation.w) * Mathf.Rad2Deg, 2);
	}
}
