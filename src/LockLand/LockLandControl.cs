/*
 * Singleton that applies server land data to the scene's Land list and runs the delayed unlock
 * sequence. HandleUnlockLands indexes lockLands by each entry's landIndex. SetTouchLockLand
 * records which toucher and land index an unlock belongs to. PlayUnlockAnimation then starts that
 * land's unlock animation, and after delayTime, UnlockLand hides the lock, shows the effect and
 * clears the toucher's busy flag.
 */
using System.Collections.Generic;
using UnityEngine;
using EduGame.APIDataType;
using TMPro;
using UnityEngine.Networking;
using UnityEngine.Events;

namespace LockLand
{
    public class LockLandControl : Singleton<LockLandControl>
    {
        private UnlockAnimationControl unlockAnimation;
        [SerializeField]
        private AnimationClip animationClip;
        [SerializeField]
        private List<Land> lockLands = new List<Land>();
        /// <summary>
        /// delayTime is this value plus the clip length; for example, a 2-second clip gives a
        /// 5-second wait before UnlockLand.
        /// </summary>
        private const float tranStateTime = 3;
        private float delayTime;
        /// <summary>
        /// Shared by SetTouchLockLand and the delayed UnlockLand, so a new SetTouchLockLand before
        /// the delay ends retargets the pending unlock.
        /// </summary>
        private int targetLandindex;

        TouchLockLand touchLockLand;

        public delegate void Handle(UnityWebRequest webDataResult);

        void Start()
        {
            delayTime = tranStateTime + animationClip.length;
        }

        public void SetTouchLockLand(TouchLockLand m_touchLockLand, int landIndex)
        {
            touchLockLand = m_touchLockLand;
            targetLandindex = landIndex;
        }

        /// <summary>
        /// Sets the toucher's busy flag to false; touchLockLand must have been set first.
        /// </summary>
        public void SetTouchLockLandBusy()
        {
            touchLockLand.SetBusy(false);
        }

        public void PlayUnlockAnimation()
        {
            // lockLands is indexed directly, so targetLandindex must be in range; the null check
            // only covers an empty slot.
            if (lockLands[targetLandindex] == null)
                return;
            lockLands[targetLandindex].OnAnimUnlocking();
            // UnlockLand runs once, after delayTime seconds.
            Invoke("UnlockLand", delayTime);
        }

        /// <summary>
        /// Each landIndex must be a valid position in lockLands. Accessible lands are unlocked
        /// immediately; locked lands get label text, id, index and the gold and level costs that
        /// TouchLockLand compares with the player's values.
        /// </summary>
        public void HandleUnlockLands(List<LandInfor> landInfors)
        {
            if (landInfors.Count == 0)
            {
                return;
            }
            foreach (var item in landInfors)
            {
                if (item.canAccess)
                {
                    lockLands[item.landIndex].UnLock();
                }
                else
                {
                    lockLands[item.landIndex].SetText(item.landIndex.ToString());
                    lockLands[item.landIndex].LandName = item.id;
                    lockLands[item.landIndex].LandIndex = item.landIndex;
                    lockLands[item.landIndex].GoldToUnlock = item.goldToUnlock;
                    lockLands[item.landIndex].LevelToUnlock = item.levelToUnlock;
                }
            }
        }

        void UnlockLand()
        {
            lockLands[targetLandindex].UnLock();
            lockLands[targetLandindex].OnEffect();
            touchLockLand?.SetBusy(false);
        }

    }
}
