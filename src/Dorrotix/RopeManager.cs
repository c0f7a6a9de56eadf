/*
 * Scene singleton that holds the link prefab, renderer prefab and link density read by every Rope.
 * It builds one rope per configured preset when it wakes. A second instance destroys its own
 * object before building anything.
 */
using UnityEngine;

namespace Dorrotix
{
    public class RopeManager : MonoBehaviour
    {
        public static RopeManager Instance;

        [System.Serializable]
        public class RopePreset
        {
            public Transform pointA;
            public Transform pointB;
        }

        public GameObject ropeChainPrefab;
        public RopeRenderer ropeRendererPrefab;
        /// <summary>
        /// For example, density 0.5 on a 3-unit span gives 6 intervals and 7 links.
        /// </summary>
        [Range(0.1f, 1f)]
        public float dencity = 1f;

        [Space]
        [SerializeField] private RopePreset[] ropes;

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else if (Instance != this)
            {
                Destroy(gameObject);
                return;
            }

            // Ropes are built only after Instance is set, because Rope.Generate reads the prefabs
            // through it.
            GenerateRopes();
        }

        private void GenerateRopes()
        {
            for (int i = 0; i < ropes.Length; i++)
            {
                // Names are 1-based, so preset 0 becomes "Rope 1".
                GameObject rope = new GameObject("Rope " + (i + 1));
                rope.AddComponent<Rope>().Generate(ropes[i].pointA, ropes[i].pointB);
            }
        }

        private void OnDrawGizmos()
        {
            if(ropes != null)
            {
                Gizmos.color = Color.blue;

                for (int i = 0; i < ropes.Length; i++)
                {
                    if(ropes[i].pointA != null && ropes[i].pointB != null)
                    {
                        Gizmos.DrawLine(ropes[i].pointA.position, ropes[i].pointB.position);
                    }
                }
            }
        }
    }
}
