/*
 * A UI screen with one public transform field, FaceBookRewardTrans.
 */
using UnityEngine;

public class MainLeftBottomUI : BaseUI
{
    public Transform FaceBookRewardTrans;
}
