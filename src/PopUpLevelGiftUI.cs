/*
 * Opens the level gift popup only when the level has risen since the last stored check, then
 * stores the level; the very first check opens nothing.
 */
using UnityEngine;

public class PopUpLevelGiftUI : BaseUI
{
    public static void CheckLevelUpToShow()
    {
        var level = PlayerDataManager.Instance.currRoledata.userbase.Level;
        if (level > PlayerPrefs.GetInt("levelGiftLevel", level))
        {
            UIManager.Instance.CreateUI("PopUpLevelGiftUI");
        }
        PlayerPrefs.SetInt("levelGiftLevel", level);
    }
}
