/*
 * Touch direction values: none 0, then left 1, right 2.
 */
namespace TalroDor.JumpJumpJump
{
    public enum TouchDirection
    {
        none = 0,
        left,
        right
    }
}
