/*
 * Every late update, in the editor as well, this moves the object to the target's x and y while
 * keeping its own z.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Follow : MonoBehaviour
{
    public Transform target;

    Transform mTransform;

    private void LateUpdate()
    {
        if (mTransform == null)
        {
            mTransform = transform;
        }

        if (target)
        {
            Vector3 tmp = mTransform.position;
            Vector3 targetPos = target.position;
            tmp.x = targetPos.x;
            tmp.y = target.position.y;

            mTransform.position = tmp;
        }
    }
}
