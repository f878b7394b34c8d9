/*
 * Two ad orientations, Vertical as 0 and Horizontal as 1.
 */
namespace ByteDance.Union
{
    public enum AdOrientation
    {
        Vertical,
        Horizontal
    }
}
