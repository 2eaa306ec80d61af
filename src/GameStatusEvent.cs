/*
 * A concrete UnityEvent subclass carrying a GameStatus, so the event can be serialized and wired
 * up in the inspector.
 */
using UnityEngine;
using System;
using UnityEngine.Events;

[Serializable]
public class GameStatusEvent : UnityEvent <GameStatus> {
}
