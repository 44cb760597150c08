/*
 * Colour names that StrColored writes into a console rich-text tag.
 */
namespace QuickGolf
{
    public enum DebugColors { blue, green, lime, red }
}
