/*
 * Holds the scene-wide game state behind a static Instance. When the scene loads it finds the
 * player and counts ponds and repairable objects, and it keeps the player disabled until the first
 * key press. It also tracks live enemies. Ponds and repaired objects report progress here, and
 * victory shows when the revitalized count reaches the pond total. Game over deactivates the
 * listed enemies and shows the game-over panel through CanvasManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour {
  public GameObject shotPrefab;
  public static GameManager Instance;
  public AudioSource mainMusic;
  public float fadeSpeed;

  [Header("Input")]
  public KeyCode moveUpKey = KeyCode.UpArrow;
  public KeyCode moveDownKey = KeyCode.DownArrow;
  public KeyCode moveRightKey = KeyCode.RightArrow;
  public KeyCode moveLeftKey = KeyCode.LeftArrow;

  public Player Player { get; set; }
  public List<Enemy> Enemies { get; private set; }
  public bool GameOver { get; private set; }
  public int PondsRevitalized { get; private set; }
  public int TotalPondsCount { get; private set; }
  public int ObjRepaired { get; private set; }
  public int TotalObjectCount { get; private set; }

  public Enemy[] enemyPrefabs;

  bool gameStarted;

  void Awake () {
    Instance = this;
    Player = Object.FindObjectOfType<Player>();
    Player.enabled = false;
    Enemies = new List<Enemy>();
    TotalPondsCount = Object.FindObjectsOfType<Pond>().Length;
    TotalObjectCount = Object.FindObjectsOfType<EnviroObject>().Length;
  }
	
  void Update () {
    if (Input.anyKeyDown && !gameStarted) {
      startGame();
    }
  }

  public void startGame() {
    Player.enabled = true;
    gameStarted = true;
    CanvasManager.Instance.hideStartGamePanel();
  }

  public void addEnemy(Enemy enemy) {
    Enemies.Add(enemy);
  }

  public void removeDeadEnemy(Enemy enemy) {
    Enemies.Remove(enemy);
  }

  public void fadeMainMusic(bool fadeIn) {
    // The step is fadeSpeed per second times frame time, so fadeSpeed 0.5 with a 0.02 s frame
    // moves the volume by 0.01 per call, clamped to 0..1. A full fade needs a call every frame.
    var fadeMod = fadeIn ? fadeSpeed * Time.deltaTime : (-1 * fadeSpeed * Time.deltaTime);
    mainMusic.volume = fadeIn ?
      Mathf.Min(1, mainMusic.volume + fadeMod) :
      Mathf.Max(0, mainMusic.volume + fadeMod);
  }

  public void handleGameOver() {
    GameOver = true;
    Enemies.ForEach(e => e.deactivate());
    CanvasManager.Instance.showGameOverPanel();
  }

  public void notifyPondRevitalized() {
    PondsRevitalized++;
    // The equality check fires victory once, on the call that reaches the total.
    if (PondsRevitalized == TotalPondsCount) {
      handleVictory();
    }
  }

  void handleVictory() {
    CanvasManager.Instance.showVictoryPanel();
  }

  public ParticleSystem instantiateParticle(GameObject prefab, Transform parent, Vector3 position) {
    var gameObj = Object.Instantiate(prefab);
    gameObj.transform.parent = parent;
    gameObj.transform.position = position;
    return gameObj.GetComponent<ParticleSystem>();
  }

  public GameObject getRandomEnemyPrefab() {
    // Random.Range with ints excludes the upper bound, so every prefab index can be picked.
    return enemyPrefabs[Random.Range(0, enemyPrefabs.Length)].gameObject;
  }

  public void notifyObjectRepaired() {
    ObjRepaired++;
  }
}
