/*
 * In the editor, draws a cyan wire rectangle the size of the main camera's orthographic view
 * around this object, e.g. size 5 and aspect 1.5 give 15 by 10 units.
 */
using UnityEngine;

public class DrawCameraLine : MonoBehaviour {

    void OnDrawGizmos()
    {
        float orthoSize = Camera.main.orthographicSize * 2;
        Gizmos.color = Color.cyan;

        Gizmos.DrawWireCube(transform.position, new Vector3(orthoSize * Camera.main.aspect, orthoSize, 0));
    }
}
