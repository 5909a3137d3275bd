/*
 * Player-side collision handler for locked lands. When the local player touches an object tagged
 * LockLand while not busy, it finds the parent Land and compares the player's level and gold with
 * the land's requirements. It then either shows a notice through NotifyHandle or fills a
 * ConfirmHandle whose handler, RqUnlockLand, marks this component busy. Leaving the collision
 * hides both dialogs, and LockLandControl clears the busy flag through SetBusy once an unlock
 * finishes.
 */
namespace LockLand
{
    using UnityEngine;

    public class TouchLockLand : MonoBehaviour
    {
        /// <summary>
        /// Taken from this object's WorldPlayer in Start, unless already set.
        /// </summary>
        private WorldPlayer player;
        private LockLandControl lockLandControl;
        private Land land;

        private int curGold;
        private int curlevel;

        /// <summary>
        /// Set by RqUnlockLand and cleared by SetBusy. While it is true, new LockLand contacts are
        /// ignored, but exits still hide the dialogs.
        /// </summary>
        private bool isBusy = false;

        // Start is called before the first frame update
        void Start()
        {
            lockLandControl = FindObjectOfType<LockLandControl>();
            if (player == null)
            {
                player = GetComponent<WorldPlayer>();
            }
        }

        private void OnCollisionEnter(Collision collision)
        {
            // Only the local player's own object reacts, and only when not busy.
            if (!isBusy && player != null && player.IsMine)
                if (collision.gameObject.CompareTag("LockLand"))
                {
                    Debug.Log("HELLO");
                    land = null;
                    // GetComponentInParent searches the touched object and its parents, so the tag
                    // can sit on a child collider of the Land.
                    land = collision.gameObject.GetComponentInParent<Land>();
                    if (land != null && lockLandControl)
                    {
                        string content = string.Empty;
                        switch (CheckUnlockCondition())
                        {
                            case checkUnlock.NOT_ENOUGH_LEVEL:
                                content = "VÙNG ĐẤT BỊ KHÓA, BẠN CẦN ĐẠT CẤP " + land.LevelToUnlock;
                                Notify(content);
                                break;
                            case checkUnlock.NOT_ENOUGH_GOLD:
                                content = "VÙNG ĐẤT BỊ KHÓA, CẦN " + land.GoldToUnlock  + " VÀNG";
                                Notify(content);
                                break;
                            case checkUnlock.OK:
                                // FindObjectOfType finds only active objects, so this path does
                                // nothing when no ConfirmHandle is active in the scene.
                                ConfirmHandle confirm = FindObjectOfType<ConfirmHandle>();
                                if (confirm != null)
                                {
                                    confirm.SetContent(land.GoldToUnlock);
                                    confirm.SetHandle(RqUnlockLand);
                                }
                                break;
                        }
                    }
                }
        }
        /// <summary>
        /// Hides whichever notice and confirm dialogs are active; this runs even while busy.
        /// </summary>
        private void OnCollisionExit(Collision collision)
        {
            if (player != null && player.IsMine)
                if (collision.gameObject.CompareTag("LockLand"))
                {
                    NotifyHandle notify = FindObjectOfType<NotifyHandle>();
                    if (notify != null)
                    {
                        notify.gameObject.SetActive(false);
                    }
                    ConfirmHandle confirm = FindObjectOfType<ConfirmHandle>();
                    if (confirm != null)
                    {
                        confirm.gameObject.SetActive(false);
                    }
                }
        }
        /// <summary>
        /// Level is checked before gold, so a player short on both sees the level message. Example:
        /// level 4 with 500 gold against a land needing level 5 and 100 gold gives
        /// NOT_ENOUGH_LEVEL. With no land, or when UpdateGoldAndLevel returns false, NOT_KNOWN is
        /// returned and the contact shows nothing.
        /// </summary>
        private checkUnlock CheckUnlockCondition()
        {
            if (land != null && UpdateGoldAndLevel())
            {
                if (curlevel < land.LevelToUnlock)
                {
                    return checkUnlock.NOT_ENOUGH_LEVEL;
                }
                else if (curGold < land.GoldToUnlock)
                {
                    return checkUnlock.NOT_ENOUGH_GOLD;
                }
                else return checkUnlock.OK;
            }
            return checkUnlock.NOT_KNOWN;
        }

        /// <summary>
        /// Marks the toucher busy, so further touches are ignored until SetBusy(false).
        /// </summary>
        public void RqUnlockLand()
        {
            isBusy = true;
        }

        public void SetBusy(bool val)
        {
            isBusy = val;
        }
        public bool UpdateGoldAndLevel()
        {
            return false;
        }

        /// <summary>
        /// The message is set only if an active NotifyHandle exists.
        /// </summary>
        private void Notify(string msg)
        {
            NotifyHandle notify = FindObjectOfType<NotifyHandle>();
            if (notify != null)
            {
                notify.SetContent(msg);
            }
        }

    }
}
