using System;
using UnityEngine;

/// <summary>
/// One spot of a carousel: where a clone standing on it sits, its size and its tint.
/// </summary>
[Serializable]
public class CloneTweenData {
    public Vector3 position;
    public Vector3 scale;
    public Color cloneColor;
}
