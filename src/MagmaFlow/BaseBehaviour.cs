using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MagmaFlow.Framework
{
    /// <summary>
    /// MonoBehaviour with the framework's helpers: child lookups, delayed calls, pooling and
    /// transform reset.
    /// </summary>
    public class BaseBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Returns the T on the first descendant of origin named childName, searching depth first.
        /// </summary>
        protected T GetSubcomponent<T>(Transform origin, string childName) where T : Component
        {
            for (int i = 0; i < origin.childCount; i++)
            {
                var child = origin.GetChild(i);
                var found = (child.name == childName ? child.GetComponent<T>() : null) ?? GetSubcomponent<T>(child, childName);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Returns every T below this object, in child order.
        /// </summary>
        protected List<T> GetAllSubcomponents<T>() where T : Component
        {
            var found = new List<T>();
            CollectBelow(transform, found);
            return found;
        }

        static void CollectBelow<T>(Transform origin, List<T> found) where T : Component
        {
            for (int i = 0; i < origin.childCount; i++)
            {
                var child = origin.GetChild(i);
                var component = child.GetComponent<T>();
                if (component != null)
                    found.Add(component);
                CollectBelow(child, found);
            }
        }

        /// <summary>
        /// Calls action once, delay seconds from now.
        /// </summary>
        protected void Invoke(Action action, float delay)
        {
            StartCoroutine(Delayed(action, delay));
        }

        IEnumerator Delayed(Action action, float delay)
        {
            yield return new WaitForSeconds(delay);
            action();
        }

        /// <summary>
        /// Called each time the pool hands this object out.
        /// </summary>
        public virtual void OnInstantiate()
        {
        }

        protected T InstantiatePooled<T>(string name) where T : UnityEngine.Object
        {
            var instance = MagmaFramework.Main.GetPooledInstance(name);
            return instance as T ?? instance.GetComponent<T>();
        }

        /// <summary>
        /// Returns this object to its pool; an inactive instance is handed out again.
        /// </summary>
        protected void DestroyPooledInstance()
        {
            gameObject.SetActive(false);
        }

        protected void ClearTransform()
        {
            transform.position = Vector3.zero;
            transform.rotation = Quaternion.identity;
            transform.localScale = Vector3.one;
        }
    }
}
