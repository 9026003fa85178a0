/*
 * Sets a contest room button's label from entry index of the open MainMultiplayerMatch3DUI's
 * singleRoomUIInfos, so that UI must be open, and shrinks the button with its offset.
 */
using System;
using UnityEngine;

public class ContestButtonComponentUI : BaseUI
{
    public UIButton EnterButton;
    public UIButton InfoButton;
    public UILabel RoomName;

    public void InitRoomInfo(int index)
    {
        var matchUI = UIManager.Instance.GetUI("MainMultiplayerMatch3DUI") as MainMultiplayerMatch3DUI;
        RoomName.text = matchUI.singleRoomUIInfos[index].roomName;
    }

    public void SetScale(float offset)
    {
        // Scale falls linearly from 1 at offset 0 to 0.8 at |offset| ≥ 1485; for example, 742.5
        // gives 0.9.
        var scale = 1f - 0.2f * Math.Min(Math.Abs(offset) / 1485f, 1f);
        transform.localScale = new Vector3(scale, scale, 1);
    }
}

[Serializable]
public class SingleRoomUIInfoConfigure
{
    public string roomName;
}
