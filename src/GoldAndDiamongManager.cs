/*
 * Keeps a first-in, first-out queue of reward records. Each record names a target UI, a type, a
 * count and a source transform. Add enqueues a record and logs it.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoldAndDiamondData
{
    public string targetUI;
    public int type;
    public int count;
    public Transform from;

    public GoldAndDiamondData(string targetUI, int type, int count, Transform from)
    {
        this.targetUI = targetUI;
        this.type = type;
        this.count = count;
        this.from = from;
    }
}

public class GoldAndDiamongManager
{
    private static GoldAndDiamongManager instance;
    /// <summary>
    /// Rewards come out in the order Add received them.
    /// </summary>
    public readonly Queue<GoldAndDiamondData> rewards = new Queue<GoldAndDiamondData>();

    public static GoldAndDiamongManager Instance
    {
        get { return instance ?? (instance = new GoldAndDiamongManager()); }
    }

    public void Add(GoldAndDiamondData data)
    {
        rewards.Enqueue(data);
        Debug.Log("Reward " + data.count + " of type " + data.type + " to " + data.targetUI);
    }
}
