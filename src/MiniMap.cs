/*
 * Runs the minimap, an orthographic camera that each LateUpdate is placed over the local player
 * and clamped to a per-map rectangle. It also runs a zoomed panel where dragging pans, a tap sends
 * the character to that spot, and a background click closes the panel. Per-map content (prefab,
 * title, area data, clamp bounds) is picked from parallel lists by Config.Instance.IndexMap, so
 * every list needs an entry for each map index. OnClickedMiniMap switches modes and loads the
 * matching bounds, while SetMiniMap rebuilds the map and restores the default bounds.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MiniMap : MonoBehaviour
{
    /// <summary>
    /// Zoom mode keeps the orthographic size between sizeCamMin and sizeCamMax, which map to slider
    /// values 0 and 1. Default mode uses sizeCamDf.
    /// </summary>
    [Header("Zoom cam")]
    [SerializeField]
    private float sizeCamMax = 50;

    [SerializeField]
    private float sizeCamMin = 30;
    [SerializeField]
    private float sizeCamDf = 20;

    [SerializeField]
    private float zoomSpeed = 5;

    [SerializeField]private float smoothSpeed = 0.25f;
    
    
    [SerializeField]
    private Button exitButton;

    [SerializeField]
    private GameObject bgMinimap;
    [SerializeField]
    private RectTransform miniMapZoomed;

    [SerializeField]
    private GameObject bGMinimap;
    [SerializeField]
    private GameObject miniMapDefault;
    [SerializeField]
    private Camera minimapCam;
    [SerializeField]
    private List<GameObject> lstMapOb;
    [SerializeField]
    private Transform posCreateMap;

    [SerializeField]
    private RectTransform minimapMax;

    [SerializeField]
    private Transform posCenterMiniMap;
    [SerializeField]
    private Button btnFollow;

    [SerializeField]
    private TMP_Text txtTitleMinimap;

    private int _mapSelected;
    private Transform _player;

    private bool _zoomMap;
    private Vector3 _lastPosClick;
    private Vector3 _distance;
    private Vector3 _posMoveNew;
    /// <summary>
    /// Current clamp rectangle for the camera: x bounds world x, and y bounds world z.
    /// </summary>
    private Vector2 _posCamMin;
    private Vector2 _posCamMax;

    [SerializeField]
    private List<Vector2> lstPosCamZoomMin;
    [SerializeField]
    private List<Vector2> lstPosCamZoomMax;
    [SerializeField]
    private List<Vector2> lstPosCamDfMax;
    [SerializeField]
    private List<Vector2> lstPosCamDfMin;
    [SerializeField]
    private Slider slider;
    [SerializeField]
    private List<AreaInmapInfoMain> lstAreaInfo;
    [SerializeField]
    private AreaInMap areaInMap;
    [SerializeField]
    private MapInfo mapinfo;


    private AreaClick typeClick;
    /// <summary>
    /// Set by any pan in zoom mode. It is cleared only when FollowPlayer's tween completes or zoom
    /// mode is entered, so after a drag the camera stays where it was left.
    /// </summary>
    private bool _isDragging;
    // True once this press has moved the map; _isDragging stays set after the release.
    private bool _isPressDragged;
    
    public static MiniMap Instance;
    private Vector3 _posPlayerInmap;
    private Vector3 _posMove;
    
    
    public MapInfo MapInfo
    {
        get
        {
            return mapinfo;
        }
    }

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        exitButton.onClick.AddListener(OnExitButtonClicked);
        btnFollow.onClick.AddListener(FollowPlayer);
        // Builds the current map before the first frame; false skips resetting area data.
        SetMiniMap(false);
        m_EventSystem = GetComponent<EventSystem>();
        // Read once here. MoveInMap measures the mouse offset from this point, so it assumes
        // posCenterMiniMap keeps this position afterwards.
        _posPlayerInmap = posCenterMiniMap.position;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.K))
        {
            Debug.Log(minimapCam.transform.position+"_"+_player.transform.position+"_min_"+_posCamMin+"_max_"+_posCamMax);
        }
    }

    /// <summary>
    /// Running after Update lets the camera use this frame's player position. In zoom mode, drag
    /// input is read first, and following resumes only when no drag is active.
    /// </summary>
    private void LateUpdate()
    {
        if (_zoomMap)
        {
            MoveMiniMap();
            if(!_isDragging)
                SetPosition();
        }
        else
        {
            SetPosition();
        }
       
    }

    void SetPosition()
    {
        // Until the local player exists the camera stays put. Once the player is found,
        // positioning starts on the next call.
        if (_player == null)
        {
          
            if ( EduGame.LobbyRoomManager.LocalPlayerInstance == null) return;
            _player = EduGame.LobbyRoomManager.LocalPlayerInstance.transform;
        }
        else
        {
            var posTmpPlayer=_player.position;
            // Example: bounds min (-10,-20) and max (10,20) with the player at (15, 2, -25) place
            // the camera at (10, camera height, -20).
            if (posTmpPlayer.x >= _posCamMax.x)
            {
                posTmpPlayer.x = _posCamMax.x;
            }

            if (posTmpPlayer.x <= _posCamMin.x)
            {
                posTmpPlayer.x = _posCamMin.x;
            }
            
            if (posTmpPlayer.z >= _posCamMax.y)
            {
                posTmpPlayer.z = _posCamMax.y;
            }
            if (posTmpPlayer.z <= _posCamMin.y)
            {
                posTmpPlayer.z = _posCamMin.y;
            }
            // Keeps the camera's own height so that only its ground position follows the player.
            posTmpPlayer.y = minimapCam.transform.position.y;
            minimapCam.transform.position=posTmpPlayer;
        }
    }

    private void OnExitButtonClicked()
    {
        OnClickedMiniMap(false);
    }

    public void ResetDefaultMiniMap()
    {
        // Unlike OnClickedMiniMap(false), this leaves _posCamMin and _posCamMax unchanged.
        _zoomMap = false;
        minimapCam.orthographicSize = sizeCamDf;
        bGMinimap.SetActive(true);
        miniMapDefault.SetActive(true);
        exitButton.gameObject.SetActive(false);
        bgMinimap.SetActive(false);
        miniMapZoomed.gameObject.SetActive(false);
    }
    public void OnClickedMiniMap(bool _zoomMap)
    {
       
        // The parameter hides the field of the same name, hence the explicit this.
        this._zoomMap = _zoomMap;
        if (_zoomMap)
        {
            minimapCam.orthographicSize = sizeCamMin;
            SetValueSlider(0);
            bGMinimap.SetActive(false);
            miniMapDefault.SetActive(false);
            exitButton.gameObject.SetActive(true);
            bgMinimap.SetActive(true);
            miniMapZoomed.gameObject.SetActive(true);
            _posCamMax = lstPosCamZoomMax[_mapSelected];
            _posCamMin = lstPosCamZoomMin[_mapSelected];
            // Clearing the drag flag lets LateUpdate recenter on the player at once.
            _isDragging = false;
        }
        else
        {
            _posCamMax = lstPosCamDfMax[_mapSelected];
            _posCamMin = lstPosCamDfMin[_mapSelected];
            minimapCam.orthographicSize = sizeCamDf;
            bGMinimap.SetActive(true);
            miniMapDefault.SetActive(true);
            exitButton.gameObject.SetActive(false);
            bgMinimap.SetActive(false);
            miniMapZoomed.gameObject.SetActive(false);
        }

    }

    public void SetMiniMap(bool isChangeMap)
    {
        if (posCreateMap.childCount > 0)
        {
            for (int i = 0; i < posCreateMap.childCount; i++)
            {
                // Destroy takes effect at the end of the frame, so childCount does not shrink
                // during the loop and every old child is visited.
                Destroy(posCreateMap.GetChild(i).gameObject);
            }
        }

        _mapSelected = Config.Instance.IndexMap;
        txtTitleMinimap.text = "Bản đồ " + Config.MapNameMini[_mapSelected];
        Instantiate(lstMapOb[_mapSelected], posCreateMap);
        areaInMap.LstAreaInfo = lstAreaInfo[_mapSelected].LstAreaMapInfo;
        if (isChangeMap)
        {
            areaInMap.ResetDataArea();
        }
        _posCamMin = lstPosCamDfMin[_mapSelected];
        _posCamMax = lstPosCamDfMax[_mapSelected];
    }

    void ZoomCamScroll()
    {
        // Scrolling down widens the view by zoomSpeed, and scrolling up narrows it. Each bound is
        // checked before the step, so the size can pass it by up to one step. The slider is synced
        // afterwards through ValueZoom.
        if (Input.GetAxis("Mouse ScrollWheel") < 0)
        {
            if (minimapCam.orthographicSize >= sizeCamMax)
                return;
            minimapCam.orthographicSize += zoomSpeed;
            SetValueSlider(ValueZoom());
        }

        if (Input.GetAxis("Mouse ScrollWheel") > 0)
        {
            if (minimapCam.orthographicSize <= sizeCamMin)
                return;
            minimapCam.orthographicSize -= zoomSpeed;
            SetValueSlider(ValueZoom());
        }
    }

    void MoveInMap()
    {
        // Acts only in zoom mode, and only when a UI hit under the mouse has the same name as
        // minimapMax.
        if (!_zoomMap) return;
            m_PointerEventData = new PointerEventData(m_EventSystem);
            m_PointerEventData.position = Input.mousePosition;

            List<RaycastResult> results = new List<RaycastResult>();

            m_Raycaster.Raycast(m_PointerEventData, results);
            foreach (RaycastResult result in results)
            {
                if (result.gameObject.name == minimapMax.gameObject.name)
                {
                    Vector3 distance = Input.mousePosition-_posPlayerInmap;
                    // Both axes scale by h*s/w², where w and h are the zoomed panel's width and
                    // height and s is the ortho size. Screen y feeds x and screen x feeds y.
                    // Example: w 800, h 400, s 30 and offset (100, 50) give a factor of 0.01875,
                    // so x = 0.9375 and y = 1.875.
                    Vector2 posMoveNorm = new Vector2()
                    {
                        x = miniMapZoomed.sizeDelta.y / miniMapZoomed.sizeDelta.x * distance.y /
                            (miniMapZoomed.sizeDelta.x / minimapCam.orthographicSize),
                        y = distance.x / (miniMapZoomed.sizeDelta.x * miniMapZoomed.sizeDelta.x / miniMapZoomed.sizeDelta.y /
                            minimapCam.orthographicSize),
                    };
                    var posMyPlayer = Config.Instance.MyPlayer.transform.position;
                    // The offset is doubled around the camera position. With the values above, the
                    // target lies 1.875 units along +x and 3.75 along -z from the camera, at the
                    // player's current height.
                    _posMove = new Vector3()
                    {
                        x = minimapCam.transform.position.x + 2 * posMoveNorm.x,
                        y = posMyPlayer.y,
                        z = minimapCam.transform.position.z - 2 * posMoveNorm.y
                    };
                    Debug.Log("posPlayer_" + Config.Instance.MyPlayer.transform.position + "_dis_" + distance + "_move_" +
                              _posMove);
                    Config.Instance.MyPlayer.MoveToPos(_posMove,false);
                    return;
                }
            }
    }

     void MoveMiniMap()
    {
        if (Input.GetMouseButtonDown(0))
        {
            _isPressDragged = false;
            SetAreaClick();
            if (typeClick==AreaClick.MiniMap)
            {
                _lastPosClick = Input.mousePosition;
            }
        }

        if (Input.GetMouseButton(0))//Đang ấn click chuột trái
        {
            SetAreaClick();
            if (typeClick==AreaClick.MiniMap)
            {
                _distance = Input.mousePosition - _lastPosClick;
                
                // The reference point moves every frame, even below the threshold. Movement under
                // 2 pixels per frame on both axes is therefore dropped, not accumulated, so a very
                // slow drag never pans.
                _lastPosClick = Input.mousePosition;
                if (Mathf.Abs(_distance.x) >= 2 || Mathf.Abs(_distance.y) >= 2)
                {
                    // Dragging up lowers camera x and dragging right raises camera z, one world
                    // unit per pixel before smoothing and clamping.
                    _posMoveNew = new Vector3()
                    {
                        x = minimapCam.transform.position.x - _distance.y,
                        y = minimapCam.transform.position.y,
                        z = minimapCam.transform.position.z + _distance.x,
                    };
                    if (_posMoveNew.x >= _posCamMax.x)
                    {
                        _posMoveNew.x = _posCamMax.x;
                    }

                    if (_posMoveNew.x <= _posCamMin.x)
                    {
                        _posMoveNew.x = _posCamMin.x;
                    }
            
                    if (_posMoveNew.z >= _posCamMax.y)
                    {
                        _posMoveNew.z = _posCamMax.y;
                    }
                    if (_posMoveNew.z <= _posCamMin.y)
                    {
                        _posMoveNew.z = _posCamMin.y;
                    }

                    _isDragging = true;
                    _isPressDragged = true;
                    
                    // With smoothSpeed 0.25 the camera covers a quarter of the gap each frame, so
                    // an unclamped 8-pixel drag to the right moves it 2 units along z.
                    minimapCam.transform.position =
                        Vector3.Lerp(minimapCam.transform.position, _posMoveNew, smoothSpeed);
                }
            }
           
        }

        if (Input.GetMouseButtonUp(0))
        {
            // A release with no pan during the press counts as a tap, and presses classified as UI
            // never move the player.
            if (!_isPressDragged&&typeClick!=AreaClick.UI)
            {
                MoveInMap();
            }
            if (typeClick==AreaClick.Background)
            {
                OnClickedMiniMap(false);
                // SetAreaClick keeps the old value when no name matches. Resetting it here stops a
                // later unmatched press from being read as Background again.
                typeClick = AreaClick.UI;
            }
        }
    }

    private bool IsReadyMove(Vector3 posMove)
    {
        // Bounds are exclusive, so a position exactly on an edge is rejected. posMove.z is tested
        // against the y of the bounds.
        if (_posCamMin.x < posMove.x && posMove.x < _posCamMax.x&&_posCamMin.y < posMove.z && posMove.z < _posCamMax.y)
        {
            return true;
        }
        return false;
    }
    [SerializeField]
    private GraphicRaycaster m_Raycaster;
    private PointerEventData m_PointerEventData;
    private EventSystem m_EventSystem;

    
    void SetAreaClick()
    {
        m_PointerEventData = new PointerEventData(m_EventSystem);
        m_PointerEventData.position = Input.mousePosition;

        List<RaycastResult> results = new List<RaycastResult>();

        m_Raycaster.Raycast(m_PointerEventData, results);
        // Two or fewer UI hits under the pointer count as Background. Otherwise the first hit, in
        // raycaster order, whose name matches decides the type; if none matches, typeClick keeps
        // its previous value.
        if (results.Count <= 2)
        {
            typeClick = AreaClick.Background;
        }
        else
        foreach (RaycastResult result in results)
        {
            if (result.gameObject.name == minimapMax.gameObject.name)
            {
                typeClick = AreaClick.MiniMap;
                break;
            }

            if (result.gameObject.name.Equals("ZoomMap"))
            {
                typeClick = AreaClick.Slider;
                break;
            }

            if (result.gameObject.name.Equals("MapInfo"))
            {
                typeClick = AreaClick.UI;
                break;
            }
        }
        
    }

    private void SetValueSlider(float value)
    {
        slider.value = value;
    }

    void ZoomCamSlider()
    {
        // Maps slider 0..1 linearly onto sizeCamMin..sizeCamMax; with 30 and 50, a value of 0.5
        // gives 40.
        minimapCam.orthographicSize = sizeCamMin + slider.value * (sizeCamMax - sizeCamMin);
    }

    float ValueZoom()
    {
        // Inverse of ZoomCamSlider: size 40 with bounds 30 and 50 gives 0.5. Equal bounds make the
        // float division return NaN or infinity.
        return (minimapCam.orthographicSize - sizeCamMin) / (sizeCamMax - sizeCamMin);
    }

    void FollowPlayer()
    {
        // Tweens the camera to the player's ground position over half a second without clamping.
        // Clearing _isDragging on completion hands the camera back to SetPosition, which clamps
        // again.
        var tmpPosCam = _player.position;
        tmpPosCam.y = minimapCam.transform.position.y;
        minimapCam.transform.DOMove(tmpPosCam, 0.5f).OnComplete(() =>
        {
            _isDragging = false;
        });
    }
}
