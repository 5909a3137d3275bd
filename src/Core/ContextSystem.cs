/*
 * Static registry that maps a MonoBehaviour type to one instance. Register replaces any existing
 * entry for T, Get returns null when nothing is registered, and Deregister does nothing if the
 * entry is absent. The key is the generic T, not the runtime type, so an object registered as a
 * base type is found only through that base type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Core
{
    public static class ContextSystem
    {
        private static readonly Dictionary<Type, MonoBehaviour> Context = new Dictionary<Type, MonoBehaviour>();

        public static void Register<T>(T monoObject) where T : MonoBehaviour
        {
            if (Context.ContainsKey(typeof(T)))
            {
                Context[typeof(T)] = monoObject;
            }
            else
            {
                Context.Add(typeof(T), monoObject);
            }
        }

        public static T Get<T>() where T : MonoBehaviour
        {
            if (Context.ContainsKey(typeof(T)))
            {
                return Context[typeof(T)] as T;
            }

            return null;
        }

        public static void Deregister<T>() where T : MonoBehaviour
        {
            if (Context.ContainsKey(typeof(T)))
            {
                Context.Remove(typeof(T));
            }
        }
    }
}
