using UnityEngine;

namespace Doodle
{
    /// <summary>
    /// Required beside every UIManagerBase on the UI root.
    /// </summary>
    public class UIEventManager : MonoBehaviour
    {
    }
}
