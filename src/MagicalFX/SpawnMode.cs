/*
 * Three spawn modes, valued 0, 1 and 2 in declaration order.
 */
namespace MagicalFX
{
    public enum SpawnMode
    {
        Static,
        OnDirection,
        OnPosition
    }
}
