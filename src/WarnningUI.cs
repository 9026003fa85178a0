/*
 * Shows queued warnings one at a time. AddWarnning enqueues a warning and opens WarnningUI; Show
 * then dequeues the next one into the labels and keeps it as current for the OK handler.
 */
using System;
using System.Collections.Generic;

public struct WarnningStruct
{
    public string title;
    public string content;
    public Action onOk;

    public WarnningStruct(string title, string content, Action onOk)
    {
        this.title = title;
        this.content = content;
        this.onOk = onOk;
    }
}

public class WarnningUI : BaseUI
{
    private static readonly Queue<WarnningStruct> warnnings = new Queue<WarnningStruct>();
    public UILabel title;
    public UILabel content;
    private WarnningStruct current;

    public static void AddWarnning(WarnningStruct warnning)
    {
        warnnings.Enqueue(warnning);
        UIManager.Instance.CreateUI("WarnningUI");
    }

    public override void Show()
    {
        // Each Show takes exactly one entry, and an empty queue throws.
        current = warnnings.Dequeue();
        title.text = current.title;
        content.text = current.content;
    }

    public void OnPressOkHandler()
    {
        // Runs the current warning's callback; a null onOk throws.
        current.onOk();
    }
}
