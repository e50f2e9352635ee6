/*
 * These variables keep values in shared assets, so every holder of one instance sees the last
 * SetValue.
 */
using UnityEngine;

namespace Codex.Variables;

public class VariableSO<T> : ScriptableObject
{
    public T Value { get; private set; }

    public void SetValue(T value) => Value = value;
}

public class BoolVariableSO : VariableSO<bool>
{
}

public class IntVariableSO : VariableSO<int>
{
    /// <summary>
    /// The sum is not clamped.
    /// </summary>
    public void Add(int amount) => SetValue(Value + amount);
}
