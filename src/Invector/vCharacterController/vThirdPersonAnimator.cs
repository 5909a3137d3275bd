/*
 * Turns the motor's movement state into Animator parameters. SetAnimatorMoveSpeed turns the
 * world-space move direction into character-local vertical and horizontal speeds and a clamped
 * input magnitude. UpdateAnimator then pushes those fields and the motor flags to the Animator,
 * damping the float parameters with the smoothing of the active speed profile. vAnimatorParameters
 * holds hashed parameter IDs so each name is hashed once rather than on every call.
 */
using UnityEngine;

namespace Invector.vCharacterController
{
    public class vThirdPersonAnimator : vThirdPersonMotor
    {
        #region Variables

        public const float walkSpeed = 0.5f;
        public const float runningSpeed = 1f;
        public const float sprintSpeed = 1.5f;

        #endregion

        public virtual void UpdateAnimator()
        {
            if (animator == null || !animator.enabled)
            {
                return;
            }

            animator.SetBool(vAnimatorParameters.IsStrafing, isStrafing);
            animator.SetBool(vAnimatorParameters.IsSprinting, isSprinting);
            animator.SetBool(vAnimatorParameters.IsGrounded, isGrounded);
            animator.SetFloat(vAnimatorParameters.GroundDistance, groundDistance);

            if (isStrafing)
            {
                // Strafing blends on both axes; the free branch sets only InputVertical, so
                // InputHorizontal keeps whatever value it last had.
                animator.SetFloat(vAnimatorParameters.InputHorizontal, stopMove ? 0f : horizontalSpeed, strafeSpeed.animationSmooth, Time.deltaTime);
                animator.SetFloat(vAnimatorParameters.InputVertical, stopMove ? 0f : verticalSpeed, strafeSpeed.animationSmooth, Time.deltaTime);
            }
            else
            {
                animator.SetFloat(vAnimatorParameters.InputVertical, stopMove ? 0f : verticalSpeed, freeSpeed.animationSmooth, Time.deltaTime);
            }

            animator.SetFloat(vAnimatorParameters.InputMagnitude, stopMove ? 0f : inputMagnitude, isStrafing ? strafeSpeed.animationSmooth : freeSpeed.animationSmooth, Time.deltaTime);

            // An exact stop on both axes clears sprint, so the sprint flag does not carry over
            // into the next movement.
            if (horizontalSpeed == 0f && verticalSpeed == 0f)
            {
                isSprinting = false;
            }
        }

        public virtual void SetAnimatorMoveSpeed(vThirdPersonMotor.vMovementSpeed speed)
        {
            // InverseTransformDirection expresses moveDirection in the character's own axes: z is
            // forward and x is sideways. A unit direction straight ahead gives verticalSpeed 1 and
            // horizontalSpeed 0.
            Vector3 relativeInput = transform.InverseTransformDirection(moveDirection);
            verticalSpeed = relativeInput.z;
            horizontalSpeed = relativeInput.x;

            var _velocity = new Vector2(verticalSpeed, horizontalSpeed);

            if (speed.walkByDefault)
            {
                // Walk-by-default caps the magnitude at 0.5, or at 1 while sprinting. A
                // full-length input of 1 therefore yields 0.5 when walking and 1 when sprinting.
                inputMagnitude = Mathf.Clamp(_velocity.magnitude, 0, isSprinting ? runningSpeed : walkSpeed);
            }
            else
            {
                // Sprinting adds 0.5 before the clamp: magnitude 0.8 becomes 1.3, and 1.0 becomes
                // 1.5, which is the cap. Without sprint the cap is 1.
                inputMagnitude = Mathf.Clamp(isSprinting ? (_velocity.magnitude + 0.5f) : _velocity.magnitude, 0, isSprinting ? sprintSpeed : runningSpeed);
            }
        }
    }

    /// <summary>
    /// Parameter names must match those defined in the Animator controller, or the Set calls affect
    /// nothing.
    /// </summary>
    public static class vAnimatorParameters
    {
        public static int InputHorizontal = Animator.StringToHash("InputHorizontal");
        public static int InputVertical = Animator.StringToHash("InputVertical");
        public static int InputMagnitude = Animator.StringToHash("InputMagnitude");
        public static int IsGrounded = Animator.StringToHash("IsGrounded");
        public static int IsStrafing = Animator.StringToHash("IsStrafing");
        public static int IsSprinting = Animator.StringToHash("IsSprinting");
        public static int GroundDistance = Animator.StringToHash("GroundDistance");
    }
}
