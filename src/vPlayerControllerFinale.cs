/*
 * Extends Invector's vThirdPersonController, with each override passing straight through to the
 * base, so behavior matches the base controller.
 */
using Invector;
using Invector.vCharacterController;
using UnityEngine;

public class vPlayerControllerFinale : vThirdPersonController
{
    public override void ControlAnimatorRootMotion()
    {
        base.ControlAnimatorRootMotion();
    }

    public override void ControlLocomotionType()
    {
        base.ControlLocomotionType();
    }

    public override void ControlRotationType()
    {
        base.ControlRotationType();
    }

    public override void UpdateMoveDirection(Quaternion rotationTarget)
    {
        base.UpdateMoveDirection(rotationTarget);
    }

    public override void Sprint(bool value)
    {
        base.Sprint(value);
    }

    public override void Strafe()
    {
        base.Strafe();
    }

    public override void Jump()
    {
        base.Jump();
    }

    /// <summary>
    /// Zeros the smoothed input, the raw input and the move direction in one call.
    /// </summary>
    public void ClearMotion()
    {
        inputSmooth = Vector3.zero;
        input = Vector3.zero;
        moveDirection = Vector3.zero;
    }
}
