/*
 * A no-argument event: RaiseEvent calls each subscriber, or nothing if there are none.
 */
using UnityEngine;

namespace Codex.Events.Channels;

public class VoidEventChannelSO : ScriptableObject
{
    public event System.Action OnEventRaised;

    public void RaiseEvent() => OnEventRaised?.Invoke();
}
