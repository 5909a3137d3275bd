/*
 * Animator wrapper for the land unlock flow. The constructor registers four state names with
 * FsmHelper so CurrentState can report them, and each Trigger method fires one animator trigger
 * parameter.
 */
namespace LockLand
{
    using UnityEngine;

    public class FmsUnlock: FsmHelper
    {
        public const string STATE_CAN_UNLOCK = "CanUnlock";
        public const string STATE_UNLOCKING = "Unlocking";
        public const string STATE_DEFAULT = "Default";
        public const string STATE_FINISH = "Finish";

        public const string KEY_IS_CAN_UNLOCK = "IsCanUnlock";
        public const string KEY_IS_NOT_CAN_UNLOCK = "IsNotCanUnlock";
        public const string KEY_IS_UNLOCK = "IsUnlock";

        /// <summary>
        /// Order matters for lookup, because FsmHelper.StateName returns the first name the current
        /// state matches.
        /// </summary>
        private static string[] _StateNames = new string[]{
            STATE_CAN_UNLOCK,
            STATE_UNLOCKING,
            STATE_DEFAULT,
            STATE_FINISH
        };

        public FmsUnlock(GameObject obj): base(obj, _StateNames){

        }

        /// <summary>
        /// Trigger names must match parameters in the container's Animator Controller;
        /// UnlockAnimationControl uses the same three names.
        /// </summary>
        public void TriggerIsCanUnlock()
        {
            Animator.SetTrigger(KEY_IS_CAN_UNLOCK);
        }
        public void TriggerIsNotCanUnlock()
        {
            Animator.SetTrigger(KEY_IS_NOT_CAN_UNLOCK);
        }
        public void TriggerIsUnlock()
        {
            Animator.SetTrigger(KEY_IS_UNLOCK);
        }
    }
}
