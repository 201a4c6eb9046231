/*
 * Provides shared static helpers for layer-based collision checks and for coroutines that fade in
 * or delay audio.
 */
using System.Collections;
using UnityEngine;

public static class Helper {
  public static string LAYER_PLAYER = "Player";
  public static string LAYER_ENEMY = "Enemy";

  public static bool isColliding(Collider2D collider, string layerName) {
    // NameToLayer returns -1 for an unknown name, and -1 matches no object's layer.
    return collider.gameObject.layer == LayerMask.NameToLayer(layerName);
  }

  public static IEnumerator fadeInMusic(AudioSource audio, float time) {
    var startTime = Time.time;
    audio.Play();
    while (Time.time < startTime + time) {
      // The volume rises linearly from 0: 0.25 s into a 1 s fade gives 0.25. The assignment after
      // the loop makes it end at exactly 1.
      var volume = Mathf.Min(1, (Time.time - startTime) / time);
      audio.volume = volume;
      yield return new WaitForSeconds(Time.deltaTime);
    }
    audio.volume = 1;
  }

  public static IEnumerator soundWithDelay(AudioSource audio, float delay) {
    yield return new WaitForSeconds(delay);
    audio.Play();
  }
}
