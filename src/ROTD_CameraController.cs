/*
 * Makes the main camera chase the object tagged Policeman and keeps the camera's height inside
 * cameraBounds.
 */
using UnityEngine;

public class ROTD_CameraController : MonoBehaviour
{
    #region Variables
    private Transform _transform;
    private Vector3 _position;

    public Camera mainCamera;
    public Transform cameraFollow;
    public float cameraFollowSpeed;
    public Rect cameraBounds;
    #endregion

    #region UnityMethods
    void Start()
    {
        
        _transform = mainCamera.transform;
        cameraFollow = GameObject.FindGameObjectWithTag("Policeman").transform;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        _position = _transform.position;
        Vector3 dest = new Vector3(cameraFollow.position.x, cameraFollow.position.y, -100f);
        // Moves a fixed fraction of the gap each frame: with cameraFollowSpeed 0.1 the camera
        // closes 10% per frame, so the catch-up rate depends on frame rate. Only y is clamped, x
        // follows freely and z stays at -100.
        _position = Vector3.Lerp(_position, dest, cameraFollowSpeed);
        _position.y = Mathf.Max(_position.y, cameraBounds.yMin);
        _position.y = Mathf.Min(_position.y, cameraBounds.yMax);
        _transform.position = _position;
    }
    #endregion
}
