/// <summary>
/// Refreshes the red icon on MainLeftTopUI while that UI is open; otherwise it does nothing.
/// </summary>
public class RedIconManager
{
    private static RedIconManager instance;

    public static RedIconManager Instance
    {
        get { return instance ?? (instance = new RedIconManager()); }
    }

    public void RefreshReadIconChange()
    {
        var mainLeftTopUI = UIManager.Instance.GetUI("MainLeftTopUI") as MainLeftTopUI;
        if (mainLeftTopUI != null)
        {
            mainLeftTopUI.RefreshReadIcon();
        }
    }
}
