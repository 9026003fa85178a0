/*
 * Turns config tables into numbers: experience for a level, a VIP level and a tech level, each by
 * counting thresholds reached.
 */
using System.Linq;
using DataTable;

public class MathHelper
{
    private static MathHelper instance;

    public static MathHelper Instance
    {
        get { return instance ?? (instance = new MathHelper()); }
    }

    public int GetExpByLevel(int level)
    {
        // Level 1 reads entry 0, and levels past the table throw.
        return level <= 0 ? 0 : JsonManager.Instance.levelConfigure[level - 1];
    }

    public int GetVipLevel(int vip)
    {
        // With thresholds [0, 100, 500], a value of 150 reaches two of them and gives 2.
        return JsonManager.Instance.vipConfigure.Count(threshold => vip >= threshold);
    }

    public int CalculateTechLevel(TechnologyConfigure configure, int points)
    {
        return configure.NeedPoints.Count(needPoints => points >= needPoints);
    }
}
