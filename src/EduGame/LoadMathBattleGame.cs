    /*
     * Tracks whether the local player is inside this trigger zone and keeps the shared RoomData
     * game type in step. Enter and Stay set GameType to MathBattleGame; Exit clears it to None and
     * closes the room list. Only colliders with a WorldPlayer whose IsMine is true change
     * anything. The worldPlayer field is overwritten on every callback, so it holds whichever
     * collider was checked last.
     */
    using Brirovel.Room;
    using UnityEngine;

    namespace EduGame
    {
        public class LoadMathBattleGame : MonoBehaviour
        {
            /// <summary>
            /// Holds the local player's object once it has been seen. Stay's catch-up branch runs
            /// only while this is null.
            /// </summary>
            [SerializeField] private GameObject isMine;
            private WorldPlayer worldPlayer;
            public bool IsInGameRegion = false;
            /// <summary>
            /// Prevents Enter from redoing its setup on repeated entries until Exit resets the flag
            /// to false.
            /// </summary>
            private bool _isFirstCollision;


            public void SetInGameRegion(bool _InGameRegion)
            {
                this.IsInGameRegion = _InGameRegion;
            }

            public bool GetInGameRegion()
            {
                return this.IsInGameRegion;
            }

            private void OnTriggerEnter(Collider other)
            {
                worldPlayer = other.GetComponent<WorldPlayer>();
                if (worldPlayer != null)
                {
                    if (worldPlayer.IsMine)
                    {
                        if (!_isFirstCollision)
                        {
                            this.IsInGameRegion = true;
                            this.isMine = other.gameObject;
                            this._isFirstCollision = true;
                            // Reads IsOpenListRoom and discards the value, so only the getter
                            // runs.
                            _ = Singleton<MathBattleGameCollectData>.Instance.IsOpenListRoom;
                        }
                    }
                }

                // Only the local player sets the game type on entry.
                if (worldPlayer != null && worldPlayer.IsMine)
                    Singleton<RoomData>.Instance.GameType = GameType.MathBattleGame;
            }

            private void OnTriggerExit(Collider other)
            {
                worldPlayer = other.gameObject.GetComponent<WorldPlayer>();
                if (worldPlayer != null)
                {
                    if (worldPlayer.IsMine)
                    {
                        this.IsInGameRegion = false;
                        this.isMine = other.gameObject;
                        this._isFirstCollision = false;
                        // Closing the room list and resetting GameType happen here only, so
                        // leaving the zone is what clears both.
                        Singleton<MathBattleGameCollectData>.Instance.IsOpenListRoom = false;
                        Singleton<RoomData>.Instance.GameType = GameType.None;
                    }
                }
            }


            private void OnTriggerStay(Collider other)
            {
                worldPlayer = other.gameObject.GetComponent<WorldPlayer>();
                if (worldPlayer != null)
                {
                    
                    if (worldPlayer.IsMine)
                    {
                        // After Exit, isMine still refers to the player, so this branch is reached
                        // only while the field is null, for example when it is unassigned and
                        // Enter has not run.
                        if (this.isMine == null)
                        {
                            this.IsInGameRegion = false;
                            this.isMine = other.gameObject;
                            this._isFirstCollision = true;
                            _ = Singleton<MathBattleGameCollectData>.Instance.IsOpenListRoom;

                            // IsInGameRegion was set false two lines above, so this check always
                            // passes, and the branch ends with the flag true.
                            if (!this.IsInGameRegion)
                            {
                                this.IsInGameRegion = true;
                            }
                        }
                    }
                }

                // The game type is set again on every stay, for the local player only.
                if (worldPlayer != null && worldPlayer.IsMine)
                    Singleton<RoomData>.Instance.GameType = GameType.MathBattleGame;
            }
        }
    }
