/*
 * Creates enemies at this object's position while its pond is not revitalized and the game
 * continues; init must run first, since it sets the pond that isActive reads and spawns the first
 * count enemies.
 */
using UnityEngine;

public class Spawn : MonoBehaviour
{

    public GameObject enemyPrefab;
    public int count = 1;
    Pond parentPond;

    public void init(Pond pond)
    {
        parentPond = pond;
        respawn(false);

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void respawn(bool afterDeath = false)
    {
        if (isActive() && !GameManager.Instance.GameOver)
        {
            int spawnCount = count;
            // With count 3, init spawns three enemies, but each death spawns only one replacement.
            if (afterDeath)
                spawnCount = 1;
            for (int i = 0; i < spawnCount; i++)
            {
                spawnEnemy();
            }
        }
    }

    void spawnEnemy()
    {
        GameObject new_enemy = Instantiate(GameManager.Instance.getRandomEnemyPrefab(), transform.position, Quaternion.identity);
        Enemy enemy = new_enemy.GetComponent<Enemy>();
        enemy.init(this);
        GameManager.Instance.addEnemy(enemy);
    }

    bool isActive()
    {
        return !parentPond.Revitalized;
    }
}
