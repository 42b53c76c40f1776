using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tweens from a start value to an end value over a duration, then calls OnComplete.
/// </summary>
public static class TweenUtility
{
    public static void ScaleTween(Transform target, Vector3 from, Vector3 to, float duration, TweenCallback OnComplete)
    {
        target.localScale = from;
        target.DOScale(to, duration).OnComplete(OnComplete);
    }

    /// <summary>
    /// Moves in local position.
    /// </summary>
    public static void MoveTween(Transform target, Vector3 from, Vector3 to, float duration, TweenCallback OnComplete)
    {
        target.localPosition = from;
        target.DOLocalMove(to, duration).OnComplete(OnComplete);
    }

    public static void ColorTweenImage(Image target, Color from, Color to, float duration, TweenCallback OnComplete)
    {
        target.color = from;
        target.DOColor(to, duration).OnComplete(OnComplete);
    }
}
