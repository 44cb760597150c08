/*
 * Cursor phases: hidden, swinging its angle, and swinging its power.
 */
namespace QuickGolf
{
    public enum PunchStates { NotShown, Rotate, Power }
}
