using UnityEngine;

namespace PromotSystem
{
    /// <summary>
    /// The promotion of the publisher's other games, kept across scenes.
    /// </summary>
    public class PromotSystemManagers : MonoBehaviour
    {
        public string publisherName = "Bus Parking Games";
        /// <summary>
        /// True while the more-games page covers the game; the back key then belongs to it.
        /// </summary>
        public bool InShowingPromotMoregames;
        static PromotSystemManagers instance;

        public static PromotSystemManagers Instance()
        {
            if (instance == null)
            {
                instance = new GameObject("PromotSystemManagers").AddComponent<PromotSystemManagers>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }
}
