/*
 * Phases of a jump, from none through each jump kind to over.
 */
namespace Cross
{
    //跳跃过程所处的阶段
    public enum JumpingState
    {
        None,
        JumpNormal,
        JumpToMiddle,
        JumpFromMiddle,
        JumpUp,
        JumpMove,
        JumpDown,
        jumpOver,
    }
}
