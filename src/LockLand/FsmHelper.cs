/*
 * Maps an Animator's current layer-0 state to one of a given list of state names. The container's
 * Animator is fetched once in the constructor, and CurrentState and NomalizedTime read it on every
 * access.
 */
namespace LockLand
{
    using UnityEngine;

    public class FsmHelper
    {
        private string[] mStates;
        private Animator mAnimator;

        public const string UnknownState = "Unknown";

        public string[] States => mStates;
        public Animator Animator => mAnimator;
        public string CurrentState => _CurrentState();

        public FsmHelper(GameObject container, string[] states)
        {
            mStates = states;
            mAnimator = container.GetComponent<Animator>();
        }

        /// <summary>
        /// Returns UnknownState when the container has no Animator; Unity's bool test also treats a
        /// destroyed Animator as missing.
        /// </summary>
        private string _CurrentState()
        {
            if (mAnimator)
            {
                AnimatorStateInfo info = mAnimator.GetCurrentAnimatorStateInfo(0);
                return StateName(info);
            }
            return UnknownState;
        }

        /// <summary>
        /// The integer part of normalizedTime counts completed loops; for example, 1.5 is halfway
        /// through the second pass of a looping state.
        /// </summary>
        public float NomalizedTime()
        {
            return mAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime;
        }

        /// <summary>
        /// Checks names in array order and returns the first match; a state that is not in the list
        /// gives UnknownState.
        /// </summary>
        public string StateName(AnimatorStateInfo info)
        {
            foreach (var stateName in mStates)
            {
                if (info.IsName(stateName))
                    return stateName;
            }
            return UnknownState;
        }
    }
}
