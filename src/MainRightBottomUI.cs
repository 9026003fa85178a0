/*
 * Slides the bottom-right menu panel with one TweenPosition: the first Show waits 0.4 seconds
 * before playing, later ones play at once, and Hide reverses it. The remaining handlers open the
 * VIP, activity and ranking popups.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public class MainRightBottomUI : BaseUI
{
    public TweenPosition ShowIn;
    private bool visted;

    private IEnumerator WaitForShow()
    {
        yield return new WaitForSeconds(0.4f);
        ShowIn.PlayForward();
        visted = true;
    }

    public override void Show()
    {
        if (!visted)
        {
            StartCoroutine(WaitForShow());
        }
        else
        {
            ShowIn.PlayForward();
        }
    }

    public override void Hide()
    {
        ShowIn.PlayReverse();
    }

    /// <summary>
    /// One-shot: calls Show when ShowIn next finishes, then unregisters itself through oncetemp.
    /// </summary>
    public void OnFinished()
    {
        EventDelegate oncetemp = null;
        oncetemp = EventDelegate.Add(ShowIn.onFinished, () =>
        {
            Show();
            ShowIn.RemoveOnFinished(oncetemp);
        });
    }

    public void OnPressVipPanel()
    {
        UIManager.Instance.CreateUI("PopUpVIPUI");
    }

    public void OnPressEmailPanel()
    {
        UIManager.Instance.CreateUI("PopUpActivityUI");
    }

    public void OnPressRankListHandler()
    {
        UIManager.Instance.CreateUI("PopUpRankingListUI");
        LogHelper.Instance.Log("RankListHandler");
    }
}
