/*
 * Reports sightings to its EnemyAi. The trigger callbacks track whether a Player-tagged collider
 * is inside this object's trigger. While one is, Update casts a ray from here toward the player
 * and calls FncPlayerInSight whenever the first thing hit is tagged Player. The EnemyAi comes from
 * Self when set, otherwise from this object or its nearest parent.
 */
using UnityEngine;

public class EnemyEyeSight : MonoBehaviour
{
    public GameObject Self;
    public float EyeSightRange = 200f;

    Transform mTransform;
    Transform player;
    bool isPlayerInTrigger;
    bool isPlayerInSight;
    EnemyAi enemyAiScript;
    int layerMask;

    // Use this for initialization
    void Start()
    {
        mTransform = transform;
        player = GenericSingleton<ScManager>.Instance.Player.transform;

        if (Self)
        {
            enemyAiScript = Self.GetComponent<EnemyAi>();
        }
        else
        {
            enemyAiScript = transform.GetComponentInParent<EnemyAi>();
        }

        layerMask = (1 << LayerMask.NameToLayer("Player"));
    }

    void zUpdate()
    {
    }

    void Update()
    {
        if (isPlayerInTrigger)
        {
            RaycastHit hit;
            Vector3 targetDirection = player.position - mTransform.position;
            Ray ray = new Ray(mTransform.position, targetDirection);

            // There is no distance limit or layer mask, so the nearest collider of any layer on
            // the line decides whether the player counts as seen.
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.CompareTag("Player"))
                {
                    Debug.DrawRay(mTransform.position, hit.point, Color.red);
                    
                    isPlayerInSight = true;
                    enemyAiScript.FncPlayerInSight();
                }
                else
                {
                    Debug.DrawRay(mTransform.position, hit.point, Color.green);
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {        
        if (other.CompareTag("Player"))
        {           
            isPlayerInTrigger = true;
        }
    }
    
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isPlayerInTrigger = false;
        }
    }
}
