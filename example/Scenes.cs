// Plays the Unity editor's part: builds the scenes "Level" (the game) and "Dummy" (the navigation
// test) in code, with the project's classes wired as a scene wires them.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Registers two scene builders with Engine. Each builder runs while Engine is loading, so the
/// objects the helpers below create become scene roots that are woken only after the builder
/// returns. Obj is the base of every helper: it creates the object, sets its layer and parent, and
/// places it relative to that parent. Prefabs are built in the scene and then taken out of the
/// roots with MakePrefab, and Instantiate remaps the fields that point into a prefab's own
/// hierarchy in each copy.
/// </summary>
public static class Scenes {
	public static void Register() {
		Engine.AddScene("Level", Level);
		Engine.AddScene("Dummy", Dummy);
	}

	static GameObject Obj(string name, float x, float y, GameObject parent = null, string layer = "Default", bool rect = false) {
		var g = new GameObject(name, rect ? new[] { typeof(RectTransform) } : new Type[0]);
		// A layer name that LayerMask does not know gets a new number the first time it is used,
		// so "Player", "Enemy", "Pond" and the rest need no setup.
		g.layer = LayerMask.NameToLayer(layer);
		// The parent is set before localPosition so that x and y end up relative to the parent;
		// with the order reversed, the parent setter would keep the world position and shift the
		// local one.
		g.transform.parent = parent?.transform;
		g.transform.localPosition = new Vector3(x, y);
		return g;
	}

	static RectTransform UI(string name, float x, float y, GameObject parent, float width = 100, float height = 20) {
		var rect = (RectTransform)Obj(name, x, y, parent, rect: true).transform;
		rect.sizeDelta = new Vector2(width, height);
		return rect;
	}

	static BoxCollider2D Box(GameObject g, float width, float height, bool trigger) {
		var box = g.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return box;
	}

	static AudioSource Sound(GameObject g, float length = 0.3f) {
		var sound = g.AddComponent<AudioSource>();
		// Each sound gets its own clip, so isPlaying turns false once that length has passed: 0.3
		// s by default, 1 for the player's death and 0.5 for an enemy's.
		sound.clip = new AudioClip { length = length };
		return sound;
	}

	static SpriteRenderer Sprite(GameObject g, bool enabled = true, float alpha = 1) {
		var sprite = g.AddComponent<SpriteRenderer>();
		sprite.enabled = enabled;
		sprite.color = new Color(1, 1, 1, alpha);
		return sprite;
	}

	static void Camera(Transform target) {
		var camera = Obj("Main Camera", 0, 0);
		// The tag lets Camera.main find this camera.
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<UnityEngine.Camera>();
		camera.AddComponent<DummyCamera>().target = target;
	}

	static GameObject Canvas() {
		var canvas = Obj("Canvas", 0, 0, rect: true);
		canvas.AddComponent<UnityEngine.Canvas>();
		var manager = canvas.AddComponent<CanvasManager>();
		// The game over panel is built in both scenes and deactivated at once, so it stays out of
		// FindObjectsOfType, and out of Program's panel list, until something activates it.
		manager.gameOverPanel = UI("GameOverPanel", 400, 300, canvas, 800, 600).gameObject.AddComponent<GameOverPanel>();
		manager.gameOverPanel.gameObject.SetActive(false);
		return canvas;
	}

	static void Level() {
		var shot = Obj("Shot", 0, 0);
		Box(shot, 0.2f, 0.2f, true);
		shot.AddComponent<Shot>();
		Engine.MakePrefab(shot);
		var particle = Obj("RevitalizeParticle", 0, 0);
		particle.AddComponent<ParticleSystem>();
		Engine.MakePrefab(particle);

		var player = Obj("Player", 0, 0, layer: "Player");
		player.tag = "Player";
		player.AddComponent<Rigidbody2D>();
		Box(player, 0.5f, 0.5f, false);
		player.AddComponent<Animator>();
		Sprite(Obj("Sprite", 0, 0, player));
		var p = player.AddComponent<Player>();
		p.feetPoint = Obj("Feet", 0, -0.25f, player).transform;
		p.grassMovement = Sound(player);
		p.soilMovement = Sound(player);
		p.dashSound = Sound(player);
		p.hurtAudio = Sound(player);
		p.deathAudio = Sound(player, 1);
		p.deathParticle = player.AddComponent<ParticleSystem>();
		p.health = 100;
		p.speedRange = new Vector2(3, 3);
		p.dashDistance = 4;
		p.dashSpeed = 20;
		p.dashCooldown = 1;
		p.animationSpeed = 1;
		Camera(player.transform);

		var manager = Obj("GameManager", 0, 0).AddComponent<GameManager>();
		manager.mainMusic = Sound(manager.gameObject);
		manager.mainMusic.volume = 0;
		manager.fadeSpeed = 1;
		manager.shotPrefab = shot;
		// The first prefab is a ranged CommonEnemy whose sprite starts disabled; the second is a
		// melee Enemy with a shown sprite and DamageAbility and Rotator children.
		manager.enemyPrefabs = new[] { EnemyPrefab<CommonEnemy>(false), EnemyPrefab<Enemy>(true) };

		var map = Obj("Map", 0, 0);
		map.AddComponent<PolyNav2D>();
		var outline = map.AddComponent<PolygonCollider2D>();
		// The outline is a 32 by 16 rectangle centred on the origin, from (-16, -8) to (16, 8).
		outline.points = new[] { new Vector2(-16, -8), new Vector2(16, -8), new Vector2(16, 8), new Vector2(-16, 8) };
		outline.enabled = false;
		map.AddComponent<LevelBounds>();

		var canvas = Canvas();
		var canvasManager = canvas.GetComponent<CanvasManager>();
		canvasManager.startGamePanel = UI("StartGamePanel", 400, 300, canvas, 800, 600);
		canvasManager.victoryPanel = UI("VictoryPanel", 400, 300, canvas, 800, 600).gameObject.AddComponent<VictoryPanel>();
		canvasManager.victoryPanel.gameObject.SetActive(false);
		var dash = UI("DashAbilityPanel", 40, 40, canvas, 40, 40).gameObject;
		var dashPanel = canvasManager.dashAbilityPanel = dash.AddComponent<DashAbilityPanel>();
		dashPanel.cooldownImage = UI("Cooldown", 0, 0, dash, 40, 40).gameObject.AddComponent<Image>();
		dashPanel.highlightImage = UI("Highlight", 0, 0, dash, 40, 40).gameObject.AddComponent<Image>();
		dashPanel.highlightImage.enabled = false;
		var hp = UI("HpPanel", 120, 580, canvas, 200, 20).gameObject;
		// The bar starts 200 wide; Status prints its current width as the hp bar.
		hp.AddComponent<HpPanel>().hpBar = UI("HpBar", 0, 0, hp, 200, 20);
		var pondPanel = UI("PondPanel", 700, 580, canvas).gameObject.AddComponent<PondPanel>();
		pondPanel.pondCountText = UI("PondCount", 0, 0, pondPanel.gameObject).gameObject.AddComponent<Text>();
		pondPanel.natureRepairedText = UI("NatureRepaired", 0, -20, pondPanel.gameObject).gameObject.AddComponent<Text>();
		var compass = UI("Compass", 400, 550, canvas, 40, 40);
		var arrow = UI("Arrow", 0, 0, compass.gameObject, 40, 40).gameObject;
		arrow.AddComponent<Image>();
		arrow.AddComponent<PondNavigationArrow>().parentCompas = compass;

		// There are two ponds, 10 units to the right and to the left of the origin; only the one
		// on the right sets applyToEnemies on its slowdown hazard.
		Pond(10, true, particle);
		Pond(-10, false, particle);
		Nature(0, 3);
		Nature(0, -3);
		var cloud = Obj("Cloud", -5, 6);
		Sprite(cloud);
		cloud.AddComponent<Mover>().speed = 0.5f;
	}

	/// <summary>
	/// melee picks the fields that differ between the two kinds: whether the sprite starts shown,
	/// damage 10 or 5, cannotCastProjectiles, and the two melee child objects.
	/// </summary>
	static Enemy EnemyPrefab<T>(bool melee) where T : Enemy, new() {
		var g = Obj(typeof(T).Name, 0, 0, layer: "Enemy");
		Sprite(g, melee);
		Box(g, 0.6f, 0.6f, true);
		g.AddComponent<Animator>();
		g.AddComponent<PolyNavAgent>();
		var enemy = g.AddComponent<T>();
		enemy.feetPoint = Obj("Feet", 0, -0.3f, g).transform;
		enemy.health = 30;
		enemy.speedRange = new Vector2(1.5f, 2);
		enemy.damage = melee ? 10 : 5;
		enemy.cooldown = 1.5f;
		enemy.shotSpeed = 6;
		enemy.maxShotDistance = 5;
		enemy.shootRange = 4;
		enemy.detectionRange = 6;
		enemy.cannotCastProjectiles = melee;
		enemy.movementAudio = Sound(g);
		enemy.shotAudio = Sound(g);
		enemy.hurtAudio = Sound(g);
		enemy.deathAudio = Sound(g, 0.5f);
		if (melee) {
			Box(Obj("DamageAbility", 0, 0, g), 0.8f, 0.8f, true).gameObject.AddComponent<DamageAbility>();
			Sprite(Obj("Rotator", 0, 0.5f, g)).gameObject.AddComponent<Rotator>();
		}
		Engine.MakePrefab(g);
		return enemy;
	}

	static void Pond(float x, bool hazardHurtsEnemies, GameObject particle) {
		// side is 1 for a pond right of the origin and -1 for one left of it, so spawn and hazards
		// are mirrored. For x = -10 the spawn sits at local (-2, 2) and the damage area at local
		// (3, -2).
		int side = Math.Sign(x);
		var g = Obj("Pond", x, 0, layer: "Pond");
		Box(g, 2, 2, true);
		var pond = g.AddComponent<Pond>();
		var progress = Obj("ProgressCanvas", 0, 1.5f, g);
		progress.AddComponent<UnityEngine.Canvas>();
		pond.progressBar = UI("ProgressBar", 0, 0, progress, 100, 10);
		pond.waterSprite = Sprite(Obj("Water", 0, 0, g), false);
		var area = Obj("RevitalizedArea", 0, 0, g);
		Box(area, 8, 8, true);
		area.AddComponent<RevitalizedArea>();
		pond.revitalizedAreaSprite = Sprite(area, true, 0);
		pond.revitalizeParticle = new Particle { prefab = particle, point = g.transform };
		pond.revitalizeAudio = Sound(g);
		pond.pondMusicAudio = Sound(g);
		pond.pondBuzzAudio = Sound(g);
		Obj("Spawn", 2 * side, 2, g).AddComponent<Spawn>().count = 2;
		Hazard<DamageAreaEH>(g, -3 * side, -2, true).damage = 5;
		Hazard<SlowdownEH>(g, -3 * side, 2, true).applyToEnemies = hazardHurtsEnemies;
		Hazard<PopupSpikeEH>(g, 0, -3, false);
	}

	/// <summary>
	/// Hazards are children of their pond and placed relative to it. The corrupted sprite starts
	/// disabled, and only a restorable hazard gets a restore child, whose sprite starts at alpha 0.
	/// </summary>
	static T Hazard<T>(GameObject pond, float x, float y, bool restorable) where T : EnviroHazzard, new() {
		var g = Obj(typeof(T).Name, x, y, pond);
		Box(g, 1.5f, 1.5f, true);
		var hazard = g.AddComponent<T>();
		hazard.corruptedSR = Sprite(g, false);
		if (restorable) {
			hazard.restoreObject = Sprite(Obj("Restored" + typeof(T).Name, 0, 0, g), true, 0).gameObject;
		}
		return hazard;
	}

	/// <summary>
	/// Builds a 1 by 1 trigger with two child sprites: "corrupted", which is opaque, and
	/// "restored", which starts at alpha 0.
	/// </summary>
	static void Nature(float x, float y) {
		var g = Obj("NatureObject", x, y);
		Box(g, 1, 1, true);
		g.AddComponent<EnviroObject>();
		Sprite(Obj("corrupted", 0, 0, g));
		Sprite(Obj("restored", 0, 0, g), true, 0);
	}

	/// <summary>
	/// Builds the navigation test: a trail prefab, a 20 by 10 move area, a 1 by 4 obstacle at x =
	/// 3, the player at the origin and an agent at x = -6 whose end point is at x = -8.
	/// </summary>
	static void Dummy() {
		var trail = Obj("TrailObstacle", 0, 0);
		Box(trail, 0.3f, 0.3f, true);
		// PolyNavAgent tests each step against an obstacle's Collider2D, so the trail needs this
		// box as well as the PolyNavObstacle.
		trail.AddComponent<PolyNavObstacle>().shapeType = PolyNavObstacle.ShapeType.Box;
		var trailObstacle = trail.AddComponent<TrailObstacle>();
		trailObstacle.lifeTime = 1;
		Engine.MakePrefab(trail);

		Obj("Map", 0, 0).AddComponent<PolyNav2D>();
		Box(Obj("MoveArea", 0, 0, layer: "moveArea"), 20, 10, true);
		Box(Obj("Obstacle", 3, 0, layer: "obstacle"), 1, 4, true);
		var player = Obj("DummyPlayer", 0, 0).AddComponent<DummyPlayer>();
		player.generateTrail = true;
		player.trailObstacle = trailObstacle;
		var enemy = Obj("DummyEnemy", -6, 0);
		enemy.AddComponent<PolyNavAgent>();
		enemy.AddComponent<DummyEnemy>().endPoint = Obj("EndPoint", -8, 0).transform;
		Camera(player.transform);
		Canvas();
	}
}
