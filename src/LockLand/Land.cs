/*
 * One lockable land area in the world. LockLandControl either fills in its id, index, unlock costs
 * and label text, or calls UnLock to hide the lock range, lock object, label and lock pieces.
 * Update compares CheckState's result with the last handled state, and only on a change tells each
 * lock piece's UnlockAnimationControl to play the can-unlock or not-can-unlock trigger.
 * OnAnimUnlocking plays the unlock trigger. OnEffect shows the effect object and schedules
 * OffEffect by name after EFFECT_TIME seconds.
 */
namespace LockLand
{
    using System.Collections.Generic;
    using EduGame.APIDataType;
    using UnityEngine;
    using TMPro;
    using UnityEngine.Networking;
    using UnityEngine.Events;
    using UnityEngine.UI;

    public class Land : MonoBehaviour
    {
        [SerializeField]
        private TMP_Text txtLandName;
        [SerializeField]
        private GameObject lockObject;
        [SerializeField]
        private GameObject lockRange;
        [SerializeField]
        private GameObject effect;
        /// <summary>
        /// Lock pieces. Every loop below skips null entries, and each piece's
        /// UnlockAnimationControl is looked up in its children.
        /// </summary>
        [SerializeField]
        private List<GameObject> listLock = new();

        [SerializeField]
        private string landName;
        public string LandName { get => landName; set { landName = value; } }

        [SerializeField]
        private int landIndex;
        public int LandIndex { get => landIndex; set { landIndex = value; } }

        [SerializeField]
        private int levelToUnlock;
        public int LevelToUnlock { get => levelToUnlock; set { levelToUnlock = value; } }

        [SerializeField]
        private int goldToUnlock;
        public int GoldToUnlock { get => goldToUnlock; set { goldToUnlock = value; } }

        /// <summary>
        /// {0} receives the string passed to SetText; LockLandControl passes the land index, so
        /// index 3 gives "VÙNG 3".
        /// </summary>
        [SerializeField]
        private string textDefaultFormat = "VÙNG {0}";

        private UnlockAnimationControl m_UnlockAnimationControl;

        /// <summary>
        /// state is serialized, so it shows in the Inspector. m_OldState remembers the last handled
        /// state, so triggers fire once per change instead of every frame.
        /// </summary>
        [SerializeField]
        private CanUnlockState state = CanUnlockState.UN_KNOWN;
        private CanUnlockState m_OldState = CanUnlockState.UN_KNOWN;
        /// <summary>
        /// Seconds the effect stays visible before OffEffect hides it.
        /// </summary>
        private const float EFFECT_TIME = 20;
        private void Start()
        {
        }
        private void Update()
        {
            state = CheckState();
            if (state != m_OldState)
            {
                switch (state)
                {
                    case CanUnlockState.CAN_UNLOCK:
                        OnAnimCanUnlock();
                        break;
                    case CanUnlockState.NOT_CAN_UNLOCK:
                        OffAnimCanUnlock();
                        break;
                    case CanUnlockState.UN_KNOWN:
                        break;
                }
                m_OldState = state;
            }
        }
        /// <summary>
        /// lockRange must carry a MeshRenderer and a BoxCollider. Both components are disabled
        /// rather than deactivating the object, so lockRange itself stays active.
        /// </summary>
        public void UnLock()
        {
            lockRange.GetComponent<MeshRenderer>().enabled = false;
            lockRange.GetComponent<BoxCollider>().enabled = false;
            lockObject.SetActive(false);
            txtLandName.gameObject.SetActive(false);
            foreach (var item in listLock)
            {
                if (item != null)
                {
                    item.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Does nothing when no label is assigned.
        /// </summary>
        public void SetText(string index)
        {
            if (txtLandName != null)
            {
                txtLandName.text = string.Format(textDefaultFormat, index);
            }
        }

        private CanUnlockState CheckState()
        {
            return CanUnlockState.UN_KNOWN;
        }

        /// <summary>
        /// GetComponentInChildren also checks the item itself and, by default, skips inactive
        /// children; pieces without the control are passed over.
        /// </summary>
        private void OnAnimCanUnlock()
        {
            foreach (var item in listLock)
            {
                if (item != null)
                {
                    m_UnlockAnimationControl = item.GetComponentInChildren<UnlockAnimationControl>();
                    m_UnlockAnimationControl?.TriggerIsCanUnlock();
                }
            }
        }

        /// <summary>
        /// Uses the same lookup as OnAnimCanUnlock but fires the opposite trigger.
        /// </summary>
        private void OffAnimCanUnlock()
        {
            foreach (var item in listLock)
            {
                if (item != null)
                {
                    m_UnlockAnimationControl = item.GetComponentInChildren<UnlockAnimationControl>();
                    m_UnlockAnimationControl?.TriggerIsNotCanUnlock();
                }
            }
        }

        /// <summary>
        /// Called by LockLandControl.PlayUnlockAnimation, which runs UnLock only after its
        /// animation delay.
        /// </summary>
        public void OnAnimUnlocking()
        {
            foreach (var item in listLock)
            {
                if (item != null)
                {
                    item.GetComponentInChildren<UnlockAnimationControl>()?.TriggerIsUnlock();
                }
            }
        }

        public void OnEffect()
        {
            effect?.SetActive(true);
            // Invoke looks the method up by its name string. A second OnEffect before the first
            // timer fires leaves both pending, so the earlier one turns the effect off early.
            Invoke("OffEffect", EFFECT_TIME);
        }

        public void OffEffect()
        {
            effect?.SetActive(false);
        }

    }
}
