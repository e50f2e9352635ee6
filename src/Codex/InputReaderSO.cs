using UnityEngine;

namespace Codex.Input;

public class InputReaderSO : ScriptableObject
{
    public event System.Action Button1PressedEvent;

    // The input system calls this on button 1.
    public void OnButton1() => Button1PressedEvent?.Invoke();
}
