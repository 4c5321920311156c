/*
 * Names three shapes with fixed values: BLOCK 0, TURN_LEFT 1, TURN_RIGHT 2.
 */
using UnityEngine;
using DG.Tweening;

namespace TalroDor.JumpJumpJump
{
    public enum SHAPE
    {
        BLOCK = 0,
        TURN_LEFT = 1,
        TURN_RIGHT = 2
    }
}
