/*
 * The edge that FindEdgeMeshs looks for: the left-most or right-most part.
 */
namespace QuickGolf
{
    public enum Sides { LeftTop, RightTop }
}
