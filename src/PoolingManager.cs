using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps inactive copies of pooled objects; a copy in use is active until its owner hides it.
/// </summary>
public class PoolingManager : GenericSingleton<PoolingManager>
{
    public enum PoolType { EnemyBullet }

    public GameObject EnemyBullet;
    public int EnemyBulletPoolSize = 10;
    List<GameObject> enemyBulletPool = new List<GameObject>();

    public override void Awake()
    {
        base.Awake();
        for (int i = 0; i < EnemyBulletPoolSize; i++)
        {
            GameObject bulletGO = Instantiate(EnemyBullet, transform.position, transform.rotation);
            bulletGO.SetActive(false);
            enemyBulletPool.Add(bulletGO);
        }
    }

    /// <summary>
    /// Returns an inactive copy, or null when every copy is in use or destroyed.
    /// </summary>
    public GameObject FncGetPooledObject(PoolType poolType)
    {
        switch (poolType)
        {
            case PoolType.EnemyBullet:
                for (int i = 0; i < enemyBulletPool.Count; i++)
                {
                    if (enemyBulletPool[i] && !enemyBulletPool[i].activeSelf)
                    {
                        return enemyBulletPool[i];
                    }
                }
                break;
        }
        return null;
    }
}
