/*
 * Each left mouse press spawns an active copy of Bullet at this object's position and rotation.
 */
using UnityEngine;

public class WeaponHandler : MonoBehaviour
{
    public GameObject Bullet;
    public Transform Target;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            GameObject bulletClone = Instantiate(Bullet, transform.position, transform.rotation);
            bulletClone.SetActive(true);
        }
    }
}
