using UnityEngine;

namespace QuickGolf
{
    /// <summary>
    /// Empty MonoBehaviour that lets plain classes start coroutines.
    /// </summary>
    public class AsyncProcessor : MonoBehaviour
    {
    }
}
