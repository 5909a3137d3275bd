using UnityEngine;

namespace Invector.vCharacterController
{
    /// <summary>
    /// Character controller of a world player. The one this client drives (IsSelfControl) moves from
    /// the keys relative to its camera; the others replay the input synced for UserId.
    /// </summary>
    public class vThirdPersonController : vThirdPersonAnimator
    {
        [HideInInspector] public string UserId;
        [HideInInspector] public bool IsSelfControl;
        [HideInInspector] public Transform CameraMain;

        public virtual void ControlAnimatorRootMotion()
        {
            if (!enabled)
            {
                return;
            }
            if (useRootMotion)
            {
                MoveCharacter(moveDirection);
            }
        }

        public virtual void ControlLocomotionType()
        {
            if (lockMovement)
            {
                return;
            }
            // Free locomotion may switch to strafing on request; the other two types are fixed.
            if (locomotionType == LocomotionType.OnlyFree)
            {
                isStrafing = false;
            }
            else if (locomotionType == LocomotionType.OnlyStrafe)
            {
                isStrafing = true;
            }
            var speed = isStrafing ? strafeSpeed : freeSpeed;
            SetControllerMoveSpeed(speed);
            SetAnimatorMoveSpeed(speed);
            if (!useRootMotion)
            {
                MoveCharacter(moveDirection);
            }
        }

        /// <summary>
        /// While strafing the character faces the camera's way; otherwise it turns to where it moves.
        /// </summary>
        public virtual void ControlRotationType()
        {
            if (lockRotation)
            {
                return;
            }
            var speed = isStrafing ? strafeSpeed : freeSpeed;
            if (input == Vector3.zero && !speed.rotateWithCamera)
            {
                return;
            }
            RotateToDirection(isStrafing && CameraMain ? CameraMain.forward : moveDirection);
        }

        /// <summary>
        /// The smoothed input is turned by the camera's rotation, flattened on the ground.
        /// </summary>
        public virtual void UpdateMoveDirection(Quaternion rotationTarget)
        {
            if (input.magnitude <= 0.01f)
            {
                moveDirection = Vector3.Lerp(moveDirection, Vector3.zero, (isStrafing ? strafeSpeed : freeSpeed).movementSmooth * Time.deltaTime);
                return;
            }
            var forward = rotationTarget * Vector3.forward;
            var right = rotationTarget * Vector3.right;
            forward.y = 0f;
            right.y = 0f;
            moveDirection = inputSmooth.x * right.normalized + inputSmooth.z * forward.normalized;
        }

        public virtual void Sprint(bool value)
        {
            isSprinting = value && !stopMove && input.sqrMagnitude > 0.1f;
        }

        public virtual void Strafe()
        {
            isStrafing = !isStrafing;
        }

        public virtual void Jump()
        {
            if (isJumping || stopMove)
            {
                return;
            }
            jumpCounter = jumpTimer;
            isJumping = true;
        }

        /// <summary>
        /// Stands the character still: no input, no movement, no sprint.
        /// </summary>
        public void ResetSpeed()
        {
            input = Vector3.zero;
            inputSmooth = Vector3.zero;
            moveDirection = Vector3.zero;
            moveSpeed = 0f;
            inputMagnitude = 0f;
            verticalSpeed = 0f;
            horizontalSpeed = 0f;
            isSprinting = false;
        }

        /// <summary>
        /// A synced player follows its nav mesh agent at running pace, so its animation must not be
        /// capped at walking.
        /// </summary>
        public void SetSprint()
        {
            freeSpeed.walkByDefault = false;
            strafeSpeed.walkByDefault = false;
        }
    }
}
