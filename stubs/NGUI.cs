// Stand-in for the NGUI widget library: widgets hold the values the menus set; a tween plays for its
// duration, then runs its onFinished list.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();
    readonly Callback callback;
    EventDelegate(Callback callback) => this.callback = callback;

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        var eventDelegate = new EventDelegate(callback);
        list.Add(eventDelegate);
        return eventDelegate;
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (var eventDelegate in list.ToArray()) eventDelegate.callback();
    }
}

public class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float playedTime;

    public UITweener() => enabled = false;
    /// <summary>
    /// PlayReverse here just restarts forward play; NGUI's plays the tween backwards.
    /// </summary>
    public void PlayReverse() => PlayForward();
    public void RemoveOnFinished(EventDelegate eventDelegate) => onFinished.Remove(eventDelegate);

    public void PlayForward()
    {
        playedTime = 0;
        enabled = true;
    }

    protected void Update()
    {
        playedTime += Time.deltaTime;
        if (playedTime < duration) return;
        enabled = false;
        EventDelegate.Execute(onFinished);
    }
}

/// <summary>
/// Moves nothing in this stub; NGUI's TweenPosition interpolates the position.
/// </summary>
public class TweenPosition : UITweener { }
public class UIButton : MonoBehaviour { }
public class UILabel : MonoBehaviour { public string text; }
public class UISprite : MonoBehaviour { public string spriteName; }
public class UITexture : MonoBehaviour { public Texture mainTexture; }
public class UIProgressBar : MonoBehaviour { public float value; }
public class UIScrollView : MonoBehaviour { public bool isDragging; }
public class UICenterOnChild : MonoBehaviour { public GameObject centeredObject; }

public static class NGUITools
{
    public static void SetActive(GameObject gameObject, bool state) => gameObject.SetActive(state);
}
