/*
 * First-person controller. Update reads keys and mouse into a camera-relative move direction, head
 * look, gun selection and a jump request. FixedUpdate applies them to the rigidbody, and the jump
 * flag is set only when the ground check passes and is consumed on the next physics step.
 */
using System.Linq;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public float groundRadius = 0.4f;
    public float jumpVelocity = 8f;
    public float gravity = 30f;
    public float drag = 0.9f;
    public float speed = 10f;
    public float rotationSpeed = 10f;

    public Rigidbody rb;
    public Transform head;
    public Transform groundAnchor;
    public Gun[] guns;
    public int gunIndex;

    /// <summary>
    /// Set in Update and consumed in FixedUpdate, which may run zero or several times per frame.
    /// </summary>
    private Vector3 moveAxis;
    private bool shouldJump;

    public Gun currentGun => guns[gunIndex];

    private void Start()
    {
        SetGun(gunIndex);
    }

    private void Update()
    {
        var axis = Vector2.zero;
        axis.x = GetAnyKey(KeyCode.RightArrow, KeyCode.D) ? 1 : (GetAnyKey(KeyCode.LeftArrow, KeyCode.A) ? -1 : 0);
        axis.y = GetAnyKey(KeyCode.UpArrow, KeyCode.W) ? 1 : (GetAnyKey(KeyCode.DownArrow, KeyCode.S) ? -1 : 0);
        // Normalizing keeps diagonal input at unit length; (1, 1) becomes about (0.71, 0.71).
        axis = axis.normalized;
        var angle = head.rotation.eulerAngles.y;
        moveAxis = new Vector3(axis.x, 0f, axis.y);
        // Rotating by the head's yaw makes W move where the camera faces, ignoring pitch.
        moveAxis = Quaternion.Euler(0f, angle, 0f) * moveAxis;

        var mouseAxis = Vector2.zero;
        mouseAxis.x = Input.GetAxis("Mouse X");
        mouseAxis.y = Input.GetAxis("Mouse Y");

        Vector3 lookAngle = head.eulerAngles;

        // eulerAngles run from 0 to 360; shifting them to −180..180 lets the ±89 pitch clamp work,
        // so 350 becomes −10.
        if (lookAngle.x > 180f) lookAngle.x -= 360f;
        if (lookAngle.y > 180f) lookAngle.y -= 360f;
        if (lookAngle.z > 180f) lookAngle.z -= 360f;

        // Mouse deltas are per frame already; timeScale stops the look while paused.
        lookAngle.x += -mouseAxis.y * rotationSpeed * Time.timeScale;
        lookAngle.y += mouseAxis.x * rotationSpeed * Time.timeScale;
        lookAngle.z = 0f;

        if (lookAngle.x > 89f) lookAngle.x = 89f;
        if (lookAngle.x < -89f) lookAngle.x = -89f;

        head.eulerAngles = lookAngle;

        if (Input.mouseScrollDelta.y != 0)
        {
            // Scrolling steps one gun and wraps around; with 3 guns, index 2 goes to 0 and index 0
            // goes back to 2.
            this.gunIndex += Input.mouseScrollDelta.y > 0 ? 1 : -1;

            if (this.gunIndex >= guns.Length) this.gunIndex = 0;
            if (this.gunIndex < 0) this.gunIndex = guns.Length - 1;

            SetGun(this.gunIndex);
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (IsGround()) shouldJump = true;
        }
    }

    public bool GetAnyKey(params KeyCode[] keyCode)
    {
        for (int i = 0; i < keyCode.Length; i++)
        {
            if (Input.GetKey(keyCode[i])) return true;
        }
        return false;
    }

    private void FixedUpdate()
    {
        // Movement is applied through MovePosition at speed units per second, separately from the
        // velocity changed below.
        rb.MovePosition(rb.position + moveAxis * speed * Time.fixedDeltaTime);
        rb.AddForce(Vector3.down * gravity, ForceMode.Acceleration);

        var velocity = rb.velocity;
        // Horizontal velocity is multiplied by drag times the step; with 0.9 and a 0.02 step that
        // is 0.018, so it almost vanishes each physics step.
        velocity.x = velocity.x * drag * Time.fixedDeltaTime;
        velocity.z = velocity.z * drag * Time.fixedDeltaTime;

        if (shouldJump)
        {
            shouldJump = false;
            velocity.y = jumpVelocity;
        }

        rb.velocity = velocity;
    }

    public void SetGun(int index)
    {
        this.gunIndex = index;
        for (int i = 0; i < guns.Length; i++)
        {
            guns[i].gameObject.SetActive(i == index);
        }
    }

    public bool IsGround()
    {
        if (Physics.OverlapSphere(groundAnchor.position, groundRadius).Any(e => e.GetComponent<Ground>() != null))
        {
            return true;
        }

        return false;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(groundAnchor.position, groundRadius);
    }
}
