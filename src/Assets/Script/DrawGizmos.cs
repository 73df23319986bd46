/*
 * Marks this object's position with a red sphere of radius 1 in the editor.
 */
using UnityEngine;

public class DrawGizmos : MonoBehaviour
{

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.position, 1);
    }

}
