/*
 * Rebuilds the map panel's layout on demand, resets the area and NPC lists together, and turns a
 * two-finger pinch into camera zoom. InitMapInfo rebuilds either at once or after a short delay.
 * FingerTouch acts only with exactly two touches: it zooms out when the fingers close and in when
 * they spread, within the given size limits.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MapInfo : MonoBehaviour
{
     [SerializeField]
    private RectTransform canvas;
    [SerializeField]
    private AreaInMap areaInMap;
    [SerializeField]
    private NpcInMap npcInMap;
    [SerializeField]
    private GameObject sliderScroll;
    private float _touchesPrev;
    private float _touchesCur;
    private float _zoomModifier;
    private Vector2 firstTouchPrev;
    private Vector2 secondTouchPrev;
    public NpcInMap NpcMapInfo
    {
        get
        {
            return npcInMap;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void InitMapInfo(bool isDelay)
    {
        if (isDelay)
        {
            // The delay is 0.1 seconds, and the true argument makes it ignore Time.timeScale.
            DOVirtual.DelayedCall(0.1f, () =>
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(canvas);
            }, true);
        }
        else
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(canvas);
        }
    }
    
    public void ResetItem()
    {
        areaInMap.ResetItem();
        npcInMap.ResetItem();
    }
    public void FingerTouch(Camera camera, float zoomSpeed, float sizeCamMin, float sizeCamMax)
    {
        if (Input.touchCount == 2)
        {
            var firstTouch = Input.GetTouch(0);
            var secondTouch = Input.GetTouch(1);

            // Subtracting deltaPosition gives each finger's position on the previous frame.
            firstTouchPrev = firstTouch.position - firstTouch.deltaPosition;
            secondTouchPrev = secondTouch.position - secondTouch.deltaPosition;

            _touchesPrev = (firstTouchPrev - secondTouchPrev).magnitude;
            _touchesCur = (firstTouch.position - secondTouch.position).magnitude;

            // Example: deltas (5,0) and (-5,0) with zoomSpeed 4 give 10 * 4 / 20 = 2 units.
            _zoomModifier = (firstTouch.deltaPosition - secondTouch.deltaPosition).magnitude *
                           zoomSpeed/20;
            
            Debug.Log("_zoomModifier"+_zoomModifier+"_size_"+camera.orthographicSize);
            // The limit is checked before the step, so the size can end up to one step past
            // sizeCamMax, and likewise below sizeCamMin.
            if (_touchesPrev > _touchesCur&&camera.orthographicSize < sizeCamMax)
            {
                camera.orthographicSize += _zoomModifier;
            }
                

            if (_touchesPrev < _touchesCur&&camera.orthographicSize> sizeCamMin)
            {
                camera.orthographicSize -=_zoomModifier;
            }
                
        }
    }
}
