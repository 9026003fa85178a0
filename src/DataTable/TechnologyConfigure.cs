/*
 * Holds a technology's point thresholds; MathHelper counts those reached to get its level.
 */
namespace DataTable
{
    public class TechnologyConfigure
    {
        public int[] NeedPoints;
    }
}
