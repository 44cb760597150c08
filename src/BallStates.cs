/*
 * Names the ball's phases: Start, Punched, Dead and None.
 */
namespace QuickGolf
{
    public enum BallStates { Start, Punched, Dead, None }
}
