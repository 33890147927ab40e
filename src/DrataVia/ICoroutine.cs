/*
 * Coroutine host contract; coroutines started by name can also be stopped by name.
 */
using System.Collections;
using UnityEngine;

namespace DrataVia {
    public interface ICoroutine {
        Coroutine StartCoroutine(IEnumerator routine);
        Coroutine StartCoroutine(string name);
        void StopCoroutine(string name);
    }
}
