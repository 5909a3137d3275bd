/*
 * Fires a lock piece's can-unlock, not-can-unlock and unlock animator triggers for Land; the
 * Animator is looked up on this same object.
 */
namespace LockLand
{
    using UnityEngine;

    public class UnlockAnimationControl : MonoBehaviour
    {
        /// <summary>
        /// These must match the trigger parameters in the Animator Controller.
        /// </summary>
        public const string KEY_IS_CAN_UNLOCK = "IsCanUnlock";
        public const string KEY_IS_NOT_CAN_UNLOCK = "IsNotCanUnlock";
        public const string KEY_IS_UNLOCK = "IsUnlock";

        private Animator animator;

        /// <summary>
        /// Until Start has run, animator is null and the ?. calls drop any trigger.
        /// </summary>
        private void Start()
        {
            animator = GetComponent<Animator>();
        }

        public void TriggerIsCanUnlock()
        {
            animator?.SetTrigger(KEY_IS_CAN_UNLOCK);
        }
        public void TriggerIsNotCanUnlock()
        {
            animator?.SetTrigger(KEY_IS_NOT_CAN_UNLOCK);
        }
        public void TriggerIsUnlock()
        {
            animator?.SetTrigger(KEY_IS_UNLOCK);
        }
    }
}
