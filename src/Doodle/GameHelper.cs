using UnityEngine;

namespace Doodle
{
    public class GameHelper
    {
        /// <summary>
        /// Parents child to parent with zero local position and rotation and unit scale.
        /// </summary>
        public static void AddChildToTarget(Transform parent, Transform child)
        {
            child.parent = parent;
            child.localPosition = Vector3.zero;
            child.localScale = Vector3.one;
            child.localEulerAngles = Vector3.zero;
        }

        /// <summary>
        /// Sets the layer of the object and of all below it.
        /// </summary>
        public static void ChangeChildLayer(Transform target, int layer)
        {
            target.gameObject.layer = layer;
            foreach (Transform child in target)
            {
                ChangeChildLayer(child, layer);
            }
        }
    }
}
