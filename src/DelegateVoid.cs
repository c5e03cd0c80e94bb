/*
 * Declares a parameterless, void-returning delegate type for plain callbacks.
 */
using UnityEngine;

public delegate void DelegateVoid();
