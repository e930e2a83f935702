/*
 * Abstraction over a scroll view's position: read or set a normalized position, read the content
 * size, and subscribe to position changes through an event that carries a float.
 */
using System;
using frame8.Logic.Misc.Other.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace frame8.Logic.Misc.Visual.UI
{
    public interface IScrollRectProxy
    {
        event Action<float> ScrollPositionChanged;
        void SetNormalizedPosition(float normalizedPosition);
        float GetNormalizedPosition();
        float GetContentSize();
    }
}
