/*
 * Player weapon: the left and right mouse buttons choose between two bullet prefabs. It either
 * spawns them with a cooldown and random spread or, for a static instance, switches those objects
 * on and off in place. Optionally it turns its anchor toward whatever the screen centre hits.
 */
using UnityEngine;

public class Gun : MonoBehaviour
{
    public Bullet bullet1Prefab;
    public Bullet bullet2Prefab;
    public bool staticInstance;
    public Transform up;
    public Transform anchor;
    public Transform point;
    public float rotateSmooth = 10f;
    public bool holdToFire;

    public bool rotateToLock;
    public float minLockDistance = 2f;

    public float randomDirection = 5f;
    public float cooldown = 0.1f;

    /// <summary>
    /// Time.time after which the next shot is allowed; both buttons share it.
    /// </summary>
    private float nextShootTime;

    public GameManager game => GameManager.instance;

    private void Start()
    {
    }

    private void Update()
    {
        if (rotateToLock)
        {
            Quaternion target = anchor.parent.rotation;
            if (Physics.Raycast(Camera.main.ViewportPointToRay(Vector2.one * 0.5f), out RaycastHit hit, 1000f))
            {
                // Hits nearer than minLockDistance keep the parent's rotation; with 2, a wall 1.5
                // units away does not swing the muzzle.
                if (hit.distance > minLockDistance) target = Quaternion.LookRotation(hit.point - anchor.position, up.up);
            }

            anchor.rotation = Quaternion.Lerp(anchor.rotation, target, rotateSmooth * Time.deltaTime);
        }

        if (!staticInstance)
        {
            if (GetMouse(0)) Fire(bullet1Prefab);
            else if (GetMouse(1)) Fire(bullet2Prefab ?? bullet1Prefab);
        }
        else
        {
            // The left button wins when both buttons are pressed.
            Bullet bullet = GetMouse(0) ? bullet1Prefab : GetMouse(1) ? bullet2Prefab : null;
            if (bullet != null)
            {
                bullet.gameObject.SetActive(true);
                bullet1Prefab.gameObject.SetActive(bullet1Prefab == bullet);
                bullet2Prefab.gameObject.SetActive(bullet2Prefab == bullet);
            }
            else
            {
                bullet1Prefab.gameObject.SetActive(false);
                bullet2Prefab.gameObject.SetActive(false);
            }
        }
    }

    public bool GetMouse(int button)
    {
        if (holdToFire)
        {
            return Input.GetMouseButton(button);
        }

        return Input.GetMouseButtonDown(button);
    }

    public void Fire(Bullet bulletPrefab)
    {
        // Blocks firing while paused, since Time.time is frozen then and the cooldown check alone
        // would not stop a shot.
        if (Time.timeScale == 0f) return;

        if (Time.time > nextShootTime)
        {
            nextShootTime = Time.time + cooldown;
            var bullet = Instantiate(bulletPrefab, point.position, point.rotation);
            // Adds spread of up to randomDirection degrees on X and Y; with 5, pitch and yaw each
            // fall in [-5, 5].
            bullet.transform.Rotate(new Vector3(Random.Range(-randomDirection, randomDirection), Random.Range(-randomDirection, randomDirection)));
        }
    }
}
