/*
 * Asset loading contract: Initialize reports completion through a callback, Progress reports a
 * float, and Load returns Unity objects by name.
 */
using System;
using UnityEngine;

namespace DrataVia {
    public interface IResourcesManager {
        event Action<float> Progress;
        void Initialize(Action callback);
        T Load<T>(string name) where T : UnityEngine.Object;
        UnityEngine.Object Load(string name, Type t);
        void Release();
    }
}
