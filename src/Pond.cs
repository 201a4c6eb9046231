/*
 * Runs one capturable pond. While the player stands on its collider, progress fills to 100 over
 * captureTime seconds and a bar shows it. At full progress the pond revitalizes once: it tells
 * GameManager, hides its canvas, spawns a particle, switches audio, restores child hazards, raises
 * the player's health and fades in the revitalized area over one second. After that, standing on
 * the pond heals the player instead of adding progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class Pond : MonoBehaviour {
  private const float MAX_PROGRESS = 100.0f;
  public float captureTime = 5;
  public float hpRegenPerSecondAfterVitalized = 10;
  public RectTransform progressBar;
  public float totalHpBonus = 10;

  public bool Revitalized { get; set; }
  public SpriteRenderer waterSprite;
  public SpriteRenderer revitalizedAreaSprite;

  public Particle revitalizeParticle;

  private float currentProgress = 0f;
  private float defaultProgressBarWidth;
  private Player player;

  private Collider2D thisCollider;

  private float lastHealTime = 0;
  private List<Spawn> relatedSpawns;
  private float revitalizationDuration = 1f;

  [Header("Sounds")]
  public AudioSource revitalizeAudio;
  public AudioSource pondMusicAudio;
  public AudioSource pondBuzzAudio;

  void Awake() {
    defaultProgressBarWidth = progressBar.sizeDelta.x;
    thisCollider = GetComponent<BoxCollider2D>();
  }

  void Start() {
    player = GameManager.Instance.Player;
    relatedSpawns = new List<Spawn>();
    // Child Spawn components are found once here and given this pond through init.
    foreach (var spawn in GetComponentsInChildren<Spawn>()) {
      relatedSpawns.Add(spawn);
      spawn.init(this);
    }
  }

  void Update() {
    updateProgressBar();
    checkPlayerCollision();
    if (revitalizating) {
      revitalizate();
    }
  }

  bool revitalizating = false;
  float startRevitalizationTime;

  void startRevitalization() {
    revitalizating = true;
    startRevitalizationTime = Time.time;
  }

  void revitalizate() {
    var color = revitalizedAreaSprite.color;
    // Alpha rises from 0 to 1 over revitalizationDuration. The flag clears on the first frame that
    // reaches 1, which ends the fade.
    var alpha = (Time.time - startRevitalizationTime) / revitalizationDuration; 
    color.a = alpha;
    revitalizedAreaSprite.color = color;
    if (alpha >= 1) {
      revitalizating = false;
    }
    waterSprite.enabled = true;
  }

  void healPlayer() {
    // The heal rate is per second, so 10 per second over a 0.02 s frame restores 0.2.
    player.restoreHealth(hpRegenPerSecondAfterVitalized * Time.deltaTime);
  }

  void checkPlayerCollision() {
    // Tests whether this pond's own collider is among all Pond-layer colliders at the player's
    // position.
    var collidingWithPlayer = Physics2D.OverlapPointAll(
      player.transform.position,
      1 << LayerMask.NameToLayer("Pond")
    ).Any(c => c == thisCollider);

    if (collidingWithPlayer) {
      if (Revitalized) {
        healPlayer();
      } else {
        // Progress grows at MAX_PROGRESS / captureTime per second, which is 20 per second for a 5
        // s capture. Min caps it at exactly 100 so the equality check below can succeed.
        currentProgress = Mathf.Min(MAX_PROGRESS, currentProgress + (Time.deltaTime * (MAX_PROGRESS / captureTime)));
      }
    }

    // Setting Revitalized to true inside revitalizeArea keeps this from running more than once.
    if (currentProgress == MAX_PROGRESS && !Revitalized) {
      revitalizeArea();
    }
  }

  void revitalizeArea() {
    startRevitalization();
    // Hides the pond's child canvas UI after capture.
    GetComponentInChildren<Canvas>().gameObject.SetActive(false);
    Revitalized = true;
    GameManager.Instance.notifyPondRevitalized();
    GameManager.Instance.instantiateParticle(revitalizeParticle.prefab, transform, revitalizeParticle.point.position);
    revitalizeAudio.Play();
    pondMusicAudio.Play();
    StartCoroutine(Helper.fadeInMusic(pondMusicAudio, 1f));
    pondBuzzAudio.Stop();
    revitalizedAreaSprite.GetComponent<RevitalizedArea>().Revitalized = true;
    foreach (var enviroHazzard in GetComponentsInChildren<EnviroHazzard>()) {
      enviroHazzard.restore();
    }
    GameManager.Instance.Player.increaseHealth(totalHpBonus);
  }

  IEnumerator addObstacleWithDelay() {
    yield return new WaitForSeconds(1);
    var obstacle = revitalizedAreaSprite.gameObject.AddComponent<PolyNavObstacle>();
    obstacle.shapeType = PolyNavObstacle.ShapeType.Box;
    Object.FindObjectOfType<PolyNav2D>().AddObstacle(obstacle);
  }

  void updateProgressBar() {
    Vector2 sizeDelta = progressBar.sizeDelta;
    sizeDelta.x = (currentProgress / MAX_PROGRESS) * defaultProgressBarWidth;
    progressBar.sizeDelta = sizeDelta;
  }

  void killEveryEnemyInObstacle() {
    var collider = revitalizedAreaSprite.GetComponent<Collider2D>();
    var bounds = collider.bounds;

    Physics2D.OverlapAreaAll(bounds.center - bounds.extents, bounds.center + bounds.extents, 1 << LayerMask.NameToLayer("Enemy"))
      .Select(c => c.GetComponent<Enemy>())
      .ToList()
      .ForEach(enemy => enemy.handleDeath());
  }
}
