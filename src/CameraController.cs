/*
 * Keeps the camera at the player's eye height each frame and eases its rotation toward the
 * player's facing plus a clamped pitch. The mouse-position overload only records the start and
 * current positions of a drag. The float overload adds vertical movement to pitch, which Follow
 * reads.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{

    public Player player;

    public bool isTrackingMouse;
    public Vector2 currentMousePosition;

    public Vector2 initialMousePosition;

    public float pitch = 0;

	void Start ()
	{
	
	}

    void Update()
    {
        Follow(player.transform);
    }

	public void ApplyCameraMovement(Vector2 mousePosition)
    {
        if (!isTrackingMouse)
        {
            isTrackingMouse = true;
            initialMousePosition = mousePosition;
        }

        currentMousePosition = mousePosition;
    }

    public void ApplyCameraMovement(float mouseMoveY)
    {
        pitch += mouseMoveY;
        // Pitch stays within ±70 degrees; Follow adds a fixed 10 degrees, so the applied tilt runs
        // from -60 to 80.
        if (pitch < -70) pitch = -70;
        if (pitch > 70) pitch = 70;
    }

    public void CancelCameraMovement()
    {
        isTrackingMouse = false;
    }

    private void Follow(Transform playerTransform)
    {
        Vector3 playerPosition = playerTransform.position + Vector3.up * 1.6f;
        Quaternion localPitch = Quaternion.Euler(10 + pitch, 0, 0);
        Quaternion pitchedRotation = playerTransform.localRotation * localPitch;
        // Easing by deltaTime * 8 covers about 13% of the remaining turn per frame at 60 frames
        // per second.
        Quaternion smoothedRotation = Quaternion.Lerp(transform.localRotation, pitchedRotation, Time.deltaTime * 8);

        transform.position = playerPosition;
        transform.localRotation = smoothedRotation;
    }
}
