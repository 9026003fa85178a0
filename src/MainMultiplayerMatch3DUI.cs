/*
 * Builds the multiplayer room carousel. Show creates one ContestButtonComponentUI per
 * singleRoomUIInfos entry under scrollView, initialises each with its index and places them 1485
 * units apart on x. Each frame, Update rescales every button from its scrolled position. It
 * disables all enter and info buttons when a drag starts and re-enables only the centered one
 * after the drag ends. OnDestroy releases the components by the same indices.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainMultiplayerMatch3DUI : BaseUI
{
    [SerializeField]
    private List<ContestButtonComponentUI> contestButtonCoponentUI;
    public Transform scrollView;
    public UICenterOnChild CenterOnChild;
    public UIScrollView ScrollView;
    public List<SingleRoomUIInfoConfigure> singleRoomUIInfos;
    /// <summary>
    /// True while the buttons count as enabled; it flips once per drag, so the enable and disable
    /// loops run only on drag start and end, not every frame.
    /// </summary>
    private bool SetEnable = false;

    public override void Show()
    {
        contestButtonCoponentUI = new List<ContestButtonComponentUI>();
        for (var i = 0; i < singleRoomUIInfos.Count; i++)
        {

            UIManager.Instance.CreateComponentUI("ContestButtonComponentUI", scrollView, i);
            contestButtonCoponentUI.Add(UIManager.Instance.GetComponentUI("ContestButtonComponentUI", i) as ContestButtonComponentUI);
            contestButtonCoponentUI[i].InitRoomInfo(i);
        }
        float translenth = 1485.0f;
        for (int i = 0; i < singleRoomUIInfos.Count; i++)
        {
            contestButtonCoponentUI[i].transform.localPosition = new Vector3(translenth * i, 0, 0);
        }
        
        SetEnable = true;
    }

    private void Update()
    {
        for (var i = 0; i < contestButtonCoponentUI.Count; i++)
        {
            // Passes the button's x after adding the scroll view's offset, so the scale follows
            // where the button currently sits in view.
            contestButtonCoponentUI[i].SetScale(scrollView.localPosition.x +
                                                contestButtonCoponentUI[i].transform.localPosition.x);
        }
        if (ScrollView.isDragging && SetEnable)
        {
            for (var i = 0; i < contestButtonCoponentUI.Count; i++)
            {
                contestButtonCoponentUI[i].EnterButton.enabled = false;
                contestButtonCoponentUI[i].InfoButton.enabled = false;
            }
            SetEnable = false;
        }
        if (!ScrollView.isDragging && !SetEnable)
        {
            // Only the button UICenterOnChild has settled on becomes clickable again; the others
            // stay disabled until the next drag cycle leaves them as they are.
            ContestButtonComponentUI currCom = CenterOnChild.centeredObject.GetComponent<ContestButtonComponentUI>();
            currCom.EnterButton.enabled = true;
            currCom.InfoButton.enabled = true;
            SetEnable = true;
        }

    }
    private void OnDestroy()
    {
        for (var i = 0; i < contestButtonCoponentUI.Count; i++)
        {
            UIManager.Instance.DestroyComponentUI("ContestButtonComponentUI", i);
        }
    }

}
