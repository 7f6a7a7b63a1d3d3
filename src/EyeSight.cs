/*
 * Start caches this transform, the player from the scene manager and the EnemyAi on the root
 * object. Update casts a ray only while isPlayerInSight is set, and OnTriggerEnter reacts only to
 * Player-tagged colliders.
 */
using UnityEngine;

public class EyeSight : MonoBehaviour
{
    public float EyeSightRange = 20f;

    Transform mTransform;
    Transform player;
    bool isPlayerInSight;
    EnemyAi enemyAiScript;

    // Use this for initialization
    void Start()
    {
        mTransform = transform;
        player = GenericSingleton<ScManager>.Instance.Player.transform;
        enemyAiScript = transform.root.GetComponent<EnemyAi>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isPlayerInSight)
        {
            RaycastHit hit;

            if (Physics.Raycast(mTransform.position, player.position, out hit))
            {

            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {

        }
    }
}
