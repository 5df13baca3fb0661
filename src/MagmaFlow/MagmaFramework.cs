using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MagmaFlow.Framework
{
    /// <summary>
    /// One per scene: holds the scene's publisher and pools the prefabs registered by name.
    /// </summary>
    public class MagmaFramework : MonoBehaviour
    {
        public static MagmaFramework Main;

        public Publisher Publisher { get; } = new Publisher();

        [SerializeField] List<GameObject> pooledPrefabs = new List<GameObject>();

        Dictionary<GameObject, List<GameObject>> instances = new Dictionary<GameObject, List<GameObject>>();

        private void Awake()
        {
            Main = this;
        }

        /// <summary>
        /// Reuses an inactive instance of the named prefab, else makes one; activates it and calls
        /// its OnInstantiate.
        /// </summary>
        public GameObject GetPooledInstance(string name)
        {
            var prefab = pooledPrefabs.First(p => p.name == name);
            if (!instances.TryGetValue(prefab, out var pool))
                instances[prefab] = pool = new List<GameObject>();
            var instance = pool.FirstOrDefault(i => !i.activeSelf);
            if (instance == null)
            {
                instance = Instantiate(prefab);
                pool.Add(instance);
            }
            instance.SetActive(true);
            instance.GetComponent<BaseBehaviour>()?.OnInstantiate();
            return instance;
        }
    }
}
