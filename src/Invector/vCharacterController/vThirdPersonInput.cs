/*
 * Drives a third-person character either from local mouse and keyboard input or from network
 * snapshots of another player. Update gathers input, updates the animator and applies camera zoom;
 * FixedUpdate runs the motor. Both run the character logic only while the player's nav-mesh state
 * is Normal. For a self-controlled player, a background thread watches a time counter that Update
 * accumulates, and once it passes 2 seconds it queues SendSync on the main thread to post
 * position, input and camera rotation. For other players, ReceiveSyncData stores matching
 * snapshots in _recvSyncData; Update applies each snapshot through HandleReceiveData and then
 * consumes it in HandleVisibility.
 */
using DG.Tweening;
using EduGame;
using Assets.Scripts.Utilities;
using Invector;
using System;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;


namespace Invector.vCharacterController
{
    public class vThirdPersonInput : MonoBehaviour
    {
        #region Variables

        [Header("Controller Input")]
        public string horizontalInput = "Horizontal";
        public string verticalInput = "Vertical";     

        [Header("Camera Input")]
        public string rotateCameraXInput = "Mouse X";
        public string rotateCameraYInput = "Mouse Y";
        public string scrollCameraInput = "Mouse ScrollWheel";
        /// <summary>
        /// The scroll wheel moves tpCamera.defaultDistance between these limits by _zoomSpeed per
        /// second. At 60 fps one step is 5/60, about 0.083.
        /// </summary>
        private float _zoomMinDistance = 2.5f;
        private float _zoomMaxDistance = 4.5f;
        private float _zoomSpeed = 5f;

        [HideInInspector]
        public vThirdPersonController cc;
        [HideInInspector]
        public vThirdPersonCamera tpCamera;
        [HideInInspector]
        public Camera cameraMain;

        /// <summary>
        /// Latest received remote position; HandleReceiveData steers the nav agent toward it.
        /// </summary>
        private Vector3 position = new Vector3(0f, 0f, 0f);
        protected SkinnedMeshRenderer Renderer;
        private Thread t;     
        private SyncInput lastSendInput = new SyncInput();
        private Vector3 lastPosition;

        private PlayerNavMesh _playerNavMesh;
        private NavMeshAgent _agent;
        private WorldPlayer _worldPlayer;
        private bool _isFirstOpen;

        /// <summary>
        /// Seconds since the last sync. Update adds deltaTime on the main thread, and the sync
        /// thread resets it to 0 once it exceeds 2.
        /// </summary>
        private float _timeSyncInput;
        /// <summary>
        /// Set by ReceiveSyncData and cleared by HandleVisibility in the same Update that applies
        /// it, so each snapshot is acted on once.
        /// </summary>
        private SyncInput _recvSyncData;
        private WorldPlayerSkin PlayerSkin;
        private NameController NameUI;
        #endregion

        private bool IsUIActive => Singleton<Config>.Instance.IsUIActive;

        private void OnJumpButtonClicked()
        {
            if (!IsUIActive)
            {
                cc.Jump();
            }           
        }

        private void OnSprintButtonClicked()
        {            
        }

        protected virtual void Start()
        {
            Renderer = GetComponentInChildren<SkinnedMeshRenderer>();
            InitilizeController();
            InitializeTpCamera();
            
            if (cc.IsSelfControl)
            {
                // The loop runs while LobbyRoomManager.Instance exists; IsBackground keeps the
                // thread from holding the process open at exit.
                t = new Thread(SendSyncInput);
                t.IsBackground = true;
                t.Start();              
                Renderer = GetComponentInChildren<SkinnedMeshRenderer>();

                InitilizeController();
                InitializeTpCamera();
            }
            _playerNavMesh = GetComponent<PlayerNavMesh>();
            _agent = GetComponent<NavMeshAgent>();
            _worldPlayer = GetComponent<WorldPlayer>();
            PlayerSkin = GetComponentInChildren<WorldPlayerSkin>();
            NameUI = GetComponentInChildren<NameController>();
            // Every instance subscribes; OnDestroy removes the handler so a destroyed object is
            // not invoked.
            Singleton<EventManager>.Instance.AddEvent(EventName.ReceiveSyncData, ReceiveSyncData);
        }

        private void OnDestroy()
        {
            Singleton<EventManager>.Instance.RemoveEvent(EventName.ReceiveSyncData, ReceiveSyncData);
        }

        /// <summary>
        /// When UI is active, speed and InputMagnitude are zeroed after the locomotion update, so
        /// the character settles into idle.
        /// </summary>
        protected virtual void FixedUpdate()
        {
            if (_worldPlayer.NavMesh.StateMove == StateMove.Normal)
            {
                cc.UpdateMotor();               
                cc.ControlLocomotionType();
                cc.ControlRotationType();
                if (IsUIActive)
                {
                    cc.ResetSpeed();
                    cc.animator.SetFloat(vAnimatorParameters.InputMagnitude, 0);
                }
            }
        }

        /// <summary>
        /// Input runs before UpdateAnimator so the animator sees this frame's values.
        /// HandleReceiveData must come before HandleVisibility, because HandleVisibility clears
        /// _recvSyncData.
        /// </summary>
        protected virtual void Update()
        {
            _timeSyncInput += Time.deltaTime;
            InputHandle();
            if (_worldPlayer.NavMesh.StateMove == StateMove.Normal)
            {
                cc.UpdateAnimator();

                if (!cc.IsSelfControl)
                {                                     
                    HandleReceiveData(_recvSyncData);

                    HandleVisibility(_recvSyncData);
                }
            }          
            ZoomCamera();
        }
        
        /// <summary>
        /// Root motion is applied only while no UI is active and a controller exists.
        /// </summary>
        public virtual void OnAnimatorMove()
        {
            if (!IsUIActive)
            {
                if (cc != null && cc)
                {
                    cc.ControlAnimatorRootMotion();
                }
            }            
        }

        #region General Locomotion Methods

        protected virtual void InitilizeController()
        {
            cc = GetComponent<vThirdPersonController>();

            if (cc != null)
            {
                cc.Init();
            }
        }

        /// <summary>
        /// Searches children only when no camera is assigned; the target must be set before Init.
        /// </summary>
        protected virtual void InitializeTpCamera()
        {
            if (tpCamera == null)
            {
                tpCamera = GetComponentInChildren<vThirdPersonCamera>();

                if (tpCamera == null)
                {
                    return;
                }

                if (tpCamera)
                {
                    tpCamera.SetMainTarget(this.transform);
                    tpCamera.Init();
                }
            }
        }

        #endregion

        #region Basic Locomotion Inputs

        /// <summary>
        /// Only the self-controlled character reads local devices. The move direction is recomputed
        /// from the camera rotation before the new axes are read.
        /// </summary>
        protected virtual void InputHandle()
        {
            if (IsUIActive)
                return;

            if (cc.IsSelfControl)
            {
                cc.UpdateMoveDirection(cc.CameraMain.rotation);
                MoveInput();
                CameraInput();
                SprintInput();
                StrafeInput();
                JumpInput();
            }          
        }

        /// <summary>
        /// Read from the sync thread to choose its sleep length.
        /// </summary>
        private bool IsNotMoving => cc.input.x == 0 && cc.input.z == 0;

        /// <summary>
        /// Runs on the background thread. Because a send happens only after the 2-second counter,
        /// the sleep length only sets how late past that mark the send fires: up to about 1 second
        /// late when idle, shorter while moving. The send itself is queued on the main thread via
        /// UnityMainThread.
        /// </summary>
        private void SendSyncInput()
        {
            while (LobbyRoomManager.Instance)
            {              
                if(_timeSyncInput > 2)            
                {
                    _timeSyncInput = 0;
                    UnityMainThread.Instance.StartSyncAction(() => { SendSync(); });
                }

                Thread.Sleep(IsNotMoving ? 1000 : Mathf.RoundToInt((float)(1000 / Constants.NUMBER_OF_SOCKET_MSG)));
            }
        }

        /// <summary>
        /// Round(0.12345f, 3): mult is 1000, 123.45 rounds to 123, and 123 / 1000 gives 0.123.
        /// </summary>
        public static float Round(float value, int digits)
        {
            float mult = Mathf.Pow(10.0f, (float)digits);
            return Mathf.Round(value * mult) / mult;
        }

        private SyncInput syncInputData;
        /// <summary>
        /// Captures world position, jump and sprint flags, the input axes, and the camera rotation
        /// as raw quaternion components. The sender is identified by the configured user id.
        /// </summary>
        private void SendSync()
        {
            if (cc == null)
                return;
            syncInputData = new SyncInput()
            {
                PlayerName = Singleton<Config>.Instance.UserInfo.id,
                PositionX = cc.transform.position.x,
                PositionY = cc.transform.position.y,
                PositionZ = cc.transform.position.z,
                JumpInput = cc.isJumping,
                SprintInput = cc.isSprinting,
                HorizontalInput = cc.input.x,
                VerticalInput = cc.input.z,
                RotationX = cc.CameraMain.rotation.x,
                RotationY = cc.CameraMain.rotation.y,
                RotationZ = cc.CameraMain.rotation.z,
                RotationW = cc.CameraMain.rotation.w
            };
           
            SyncSocket.SendSyncInput(syncInputData);       
        }

        /// <summary>
        /// Snapshots for all players reach every instance. Only remote instances keep one, and only
        /// when PlayerName matches cc.UserId ignoring case. The cast requires the payload to be a
        /// SyncInput.
        /// </summary>
        private void ReceiveSyncData(object syncInputData)
        {            
            if (!cc.IsSelfControl)
            {
                var recvSyncData = (SyncInput)syncInputData;
                if (recvSyncData.PlayerName.ToUpper().Equals(cc.UserId.ToUpper()))
                {                   
                    _recvSyncData = recvSyncData;                 
                    position = new Vector3(recvSyncData.PositionX, recvSyncData.PositionY, recvSyncData.PositionZ);
                }
            }
        }

        private void FadePlayer(bool isVisible)
        {
            var renderers = PlayerSkin.GetComponentsInChildren<Renderer>();
            foreach (var r in renderers)
            {
                r.material.DOFade(isVisible == true ? 255 : 0, 1f);
            }
        }

        /// <summary>
        /// Reads the stored field rather than the argument and clears it, which consumes the
        /// snapshot. Distance is tested on x and z separately: with a limit of 10, offsets of 8 and
        /// 9 pass even though the straight-line distance is about 12.
        /// </summary>
        private void HandleVisibility(SyncInput recvSyncData)
        {
            recvSyncData = _recvSyncData;
            if (recvSyncData == null)
            {
                return;
            }
            _recvSyncData = null;

            var myPlayer = Singleton<Config>.Instance.MyPlayer;
            if(myPlayer == null || myPlayer.gameObject == null)
            {
                return;
            }
            var myPosition = new Vector3(myPlayer.transform.position.x, myPlayer.transform.position.y, myPlayer.transform.position.z);
            var otherPlayerPosition = new Vector3(recvSyncData.PositionX, recvSyncData.PositionY, recvSyncData.PositionZ);
            var distanceX = Mathf.Abs(myPosition.x - otherPlayerPosition.x);
            var distanceZ = Mathf.Abs(myPosition.z - otherPlayerPosition.z);
            if (distanceX > Constants.MAX_DISTANCE || distanceZ > Constants.MAX_DISTANCE)
            {
                recvSyncData.PositionX = recvSyncData.PositionZ = 1000000000;
            }
        }

        /// <summary>
        /// The agent speed is set to 3 only on the first snapshot. Offsets of 0.15 or less do not
        /// trigger a new nav-mesh move. A jump is replayed only when the sender was jumping and the
        /// local jump conditions hold. The copied axes make the animator blend as the sender's did.
        /// </summary>
        private void HandleReceiveData(SyncInput data)
        {          
            if (data == null)
            {
                return;
            }
            cc.SetSprint();
            _agent.enabled = true;
            if(_isFirstOpen == false)
            {
                _agent.speed = 3;
                _isFirstOpen = true;
            }
            var distance = Vector3.Distance(position, cc.transform.position);
            if (distance > 0.15f)
            {
                _playerNavMesh.MoveToPosOtherPlayer(position);
            }
            if (JumpConditions() && data.JumpInput)
            {
                cc.Jump();
            }
            
            cc.input.x = data.HorizontalInput;
            cc.input.z = data.VerticalInput;
            cc.Sprint(data.SprintInput);           
        }

        /// <summary>
        /// Scrolling down zooms out and scrolling up zooms in. Scroll is ignored when key-code mode
        /// is on or the pointer is over UI.
        /// </summary>
        private void ZoomCamera()
        {
            if (Singleton<Config>.Instance.IsUseKeyCode == true)
                return;

            if (Input.GetAxis(scrollCameraInput) < 0)
            {
                if (Singleton<Config>.Instance.IsPointerOverUIElement())
                {
                    return;
                }
                if (tpCamera.defaultDistance >= _zoomMaxDistance)
                {
                    return;
                }

                float zoomDistance = _zoomSpeed * Time.deltaTime;
                tpCamera.defaultDistance += zoomDistance;
            }

            if (Input.GetAxis(scrollCameraInput) > 0)
            {
                if (Singleton<Config>.Instance.IsPointerOverUIElement())
                {
                    return;
                }

                if (tpCamera.defaultDistance <= _zoomMinDistance)
                {
                    return;
                }

                float zoomDistance = _zoomSpeed * Time.deltaTime;
                tpCamera.defaultDistance -= zoomDistance;
            }
        }

        /// <summary>
        /// Axes are rounded to three decimals, so 0.70711 becomes 0.707. Any movement while the
        /// local player is in the NavMesh state switches it back to Normal and skips the rest of
        /// the method.
        /// </summary>
        public virtual void MoveInput()
        {
            if (!IsUIActive)
            {
                cc.input.x = Round(Input.GetAxis(horizontalInput), 3);
                cc.input.z = Round(Input.GetAxis(verticalInput), 3);
                if ((cc.input.x != 0 || cc.input.z != 0) && Singleton<Config>.Instance.MyPlayer.NavMesh.StateMove == StateMove.NavMesh)
                {
                    Singleton<Config>.Instance.MyPlayer.ChangeState(StateMove.Normal, false);
                    return;
                }
            }
            else
            {
                cc.input.x = 0;
                cc.input.z = 0;
            }
        }

        protected virtual void CameraInput()
        {
            if (tpCamera == null)
            {
                return;
            }

            var Y = Input.GetAxis(rotateCameraYInput);
            var X = Input.GetAxis(rotateCameraXInput);

            // Resetting lastPosition on press keeps the first drag frame from jumping by the
            // distance the mouse moved while the button was up.
            if (Input.GetMouseButtonDown(1))
            {
                lastPosition = Input.mousePosition;
            }

            if (Input.GetMouseButton(1))
            {
                // Rotation uses the mouse's pixel movement since the last frame while the right
                // button is held. Any nonzero drag sets isAgentMove on the camera.
                var directionMove = Input.mousePosition - lastPosition;
                tpCamera.RotateCamera(directionMove.x, directionMove.y);
                lastPosition = Input.mousePosition;
                
                if(directionMove.x != 0 || directionMove.y != 0)
                {
                    tpCamera.isAgentMove = true;
                }
            }        
        }

        protected virtual void StrafeInput()
        {
            if (!IsUIActive)
            {
                // Keys come from UIGlobal.Instance.MobileInput, so no strafe input is read when
                // that instance is absent.
                if (UIGlobal.Instance && Input.GetKeyDown(UIGlobal.Instance.MobileInput.strafeInput))
                    cc.Strafe();
            }            
        }

        protected virtual void SprintInput()
        {
            if (!IsUIActive)
            {
                // Sprint lasts as long as the key is held: key down starts it and key up stops it.
                // Active UI always forces sprint off.
                if (UIGlobal.Instance && Input.GetKeyDown(UIGlobal.Instance.MobileInput.sprintInput))
                    cc.Sprint(true);
                else if (UIGlobal.Instance && Input.GetKeyUp(UIGlobal.Instance.MobileInput.sprintInput))
                {
                    cc.Sprint(false);
                }
            }
            else
            {
                cc.Sprint(false);
            }
        }

        protected virtual bool JumpConditions()
        {

            // Requires the character to be grounded, on a slope below slopeLimit, not already
            // jumping and not stopped. Here it gates only replayed remote jumps; local JumpInput
            // calls cc.Jump directly.
            return cc.isGrounded && cc.GroundAngle() < cc.slopeLimit && !cc.isJumping && !cc.stopMove;
        }

        protected virtual void JumpInput()
        {
            if (!IsUIActive)
            {
                if (UIGlobal.Instance && Input.GetKeyDown(UIGlobal.Instance.MobileInput.jumpInput))
                    cc.Jump();
            }
        }
        #endregion
    }
}
