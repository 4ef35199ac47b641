/*
 * Queues actions from any thread and runs them on Unity's main thread during Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AudienceNetwork {
public class AdHandler : MonoBehaviour {

  /// <summary>
  /// Static, so every AdHandler drains one shared queue.
  /// </summary>
  private static readonly Queue<Action> executeOnMainThreadQueue = new Queue<Action>();

  public void executeOnMainThread(Action action) {
    // Queue<T> is not thread-safe, so calls from another thread lock it as Update does.
    lock (executeOnMainThreadQueue) {
      executeOnMainThreadQueue.Enqueue(action);
    }
  }

  /// <summary>
  /// Runs each frame on the main thread and invokes the queued actions in the order they were
  /// added.
  /// </summary>
  private void Update () {
    while (executeOnMainThreadQueue.Count > 0) {
      Action action;
      lock (executeOnMainThreadQueue) {
        action = executeOnMainThreadQueue.Dequeue();
      }
      action.Invoke();
    }
  }

  public void removeFromParent() {
    // Destroys only this component; its GameObject remains.
    UnityEngine.Object.Destroy(this);
  }

}
}
