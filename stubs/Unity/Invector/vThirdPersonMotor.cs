// Stand-in for the Invector third-person locomotion asset's motor (Invector.vCharacterController.vThirdPersonMotor), the base
// of the project's vThirdPersonAnimator/vThirdPersonController. Plain motor: moves and turns the transform from the input;
// there is no physics world, so the ground is level and the character is grounded unless jumping.
using System;
using UnityEngine;

namespace Invector.vCharacterController
{
    public class vThirdPersonMotor : MonoBehaviour
    {
        [Serializable]
        public class vMovementSpeed
        {
            public float movementSmooth = 6f;
            public float animationSmooth = 0.2f;
            public float rotationSpeed = 16f;
            public bool walkByDefault = false;
            public bool rotateWithCamera = false;
            public float walkSpeed = 2f;
            public float runningSpeed = 4f;
            public float sprintSpeed = 6f;
        }

        public enum LocomotionType { FreeWithStrafe, OnlyStrafe, OnlyFree }

        [Header("Movement")]
        public LocomotionType locomotionType = LocomotionType.FreeWithStrafe;
        public vMovementSpeed freeSpeed = new vMovementSpeed();
        public vMovementSpeed strafeSpeed = new vMovementSpeed();
        public bool useRootMotion = false;

        [Header("Jump and ground")]
        public float jumpTimer = 0.3f;
        public float jumpHeight = 4f;
        public float slopeLimit = 75f;

        [HideInInspector] public Animator animator;
        [HideInInspector] public bool lockMovement, lockRotation;
        [HideInInspector] public bool isJumping;
        [HideInInspector] public float inputMagnitude, verticalSpeed, horizontalSpeed, moveSpeed, groundDistance;
        [HideInInspector] public Vector3 input, inputSmooth, moveDirection;
        protected float jumpCounter;

        public bool isStrafing { get; set; }
        public bool isSprinting { get; set; }
        public bool isGrounded { get; set; }
        public bool stopMove { get; set; }

        public virtual void Init()
        {
            // Only the Animator is fetched here, while Invector's Init also sets up the Rigidbody,
            // the CapsuleCollider and their physics materials.
            animator = GetComponent<Animator>();
            isGrounded = true;
            groundDistance = 0f;
        }

        public virtual void UpdateMotor()
        {
            CheckGround();
            ControlJumpBehaviour();
        }

        // Level ground: a jump leaves it for jumpTimer seconds, otherwise the character stands on it.
        protected virtual void CheckGround()
        {
            isGrounded = !isJumping;
            groundDistance = isJumping ? jumpHeight * Mathf.Max(0f, jumpCounter) : 0f;
        }

        protected virtual void ControlJumpBehaviour()
        {
            if (!isJumping) return;
            jumpCounter -= Time.deltaTime;
            if (jumpCounter <= 0f)
            {
                jumpCounter = 0f;
                isJumping = false;
            }
        }

        // The angle of the ground under the character: the ground here is level.
        public virtual float GroundAngle() => 0f;

        public virtual void SetControllerMoveSpeed(vMovementSpeed speed)
        {
            float target = isSprinting ? speed.sprintSpeed : speed.walkByDefault ? speed.walkSpeed : speed.runningSpeed;
            moveSpeed = Mathf.Lerp(moveSpeed, target, speed.movementSmooth * Time.deltaTime);
        }

        public virtual void MoveCharacter(Vector3 direction)
        {
            var speed = isStrafing ? strafeSpeed : freeSpeed;
            inputSmooth = Vector3.Lerp(inputSmooth, input, speed.movementSmooth * Time.deltaTime);
            if (lockMovement || stopMove) return;
            direction.y = 0f;
            if (direction.magnitude > 1f) direction = direction.normalized;
            // The transform is moved directly, while Invector drives the Rigidbody's velocity.
            transform.position += direction * (moveSpeed * Time.deltaTime);
        }

        public virtual void RotateToDirection(Vector3 direction)
        {
            if (lockRotation) return;
            direction.y = 0f;
            if (direction.sqrMagnitude < 1e-6f) return;
            var speed = isStrafing ? strafeSpeed : freeSpeed;
            var target = Quaternion.LookRotation(direction.normalized);
            float t = Mathf.Clamp01(speed.rotationSpeed * Time.deltaTime);
            var from = transform.eulerAngles.y;
            var to = target.eulerAngles.y;
            float delta = ((to - from) % 360f + 540f) % 360f - 180f;
            transform.rotation = Quaternion.Euler(0f, from + delta * t, 0f);
        }
    }
}
