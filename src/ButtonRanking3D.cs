/*
 * Drives a 3D ranking button whose clickability and grey shade depend on its world z compared with
 * the GocToaDo value in its data. SetData must run first: it stores the DataInit, sets the
 * localized name, rewires onClick to the data's callback and resets the background tint.
 * UpdateState is called from outside and recomputes both clickability and shade. The mouse
 * handlers count a press released within 0.2 seconds, not over UI and while clicks are allowed, as
 * a click, and tint the background on hover.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using Random = System.Random;

public class ButtonRanking3D : MonoBehaviour
{

    public UnityEvent onClick;
    float _lastTimeDown;
    [SerializeField] Color colorWhite;
    [SerializeField] Color colorBlack;
    [SerializeField] Color32 colorOver;

    [SerializeField] TMP_Text txtName;
    [SerializeField] Material _materialContent;
    [SerializeField] Material _materialBackground;

    private bool _allowOnClick;
    private DataInit _data;


    private enum ValueToColor
    {
        Black,
        White
    }

    public void UpdateState()
    {
        if (_data == null) return;
        // Clicks are allowed only while the object sits at a lower z than GocToaDo.
        _allowOnClick = transform.position.z < _data.GocToaDo ? true : false;

        int maxDiffFromCenter = 10;


        float state = 0f;
        // The z offset is clamped to ±10 and mapped linearly so that larger z gives a darker
        // shade: z = 10 gives state 0, z = 0 gives 0.5 and z = -10 gives 1.
        float z = transform.position.z - _data.GocToaDo;
        if (z > maxDiffFromCenter)
            state = 0f;
        else if (z < -maxDiffFromCenter)
            state = 1f;
        else state = (z - maxDiffFromCenter) / (-2 * maxDiffFromCenter);


        _materialContent.color = ConvertToColor(state);
    }

    [System.Serializable]
    public class DataInit
    {
        public string Name;
        public System.Action onClick;
        public float GocToaDo;
    }
    public void SetData(object data)
    {
        _data = data as DataInit;

        if (_data == null)
            return;

        txtName.text = Singleton<Config>.Instance.GetLocalizeText(_data.Name);

        // Listeners added at run time are cleared first, so repeated SetData calls do not stack
        // handlers.
        onClick.RemoveAllListeners();
        onClick.AddListener(() =>
        {
            _data.onClick?.Invoke();
        });

        SetColorMaterialBackground(Color.white);
    }
    private void OnMouseDown()
    {
        _lastTimeDown = Time.time;
    }
    private void OnMouseUp()
    {
        // A hold of 0.2 seconds or more between press and release is ignored.
        if (Time.time - _lastTimeDown < 0.2f && !Singleton<Config>.Instance.IsPointerOverUIElement()  && _allowOnClick)
        {
            onClick.Invoke();


        }
    }
    private void OnMouseOver()
    {
        if(_allowOnClick) SetColorMaterialBackground(colorOver);
    }

    private void SetColorMaterialBackground(Color color)
    {
        _materialBackground.color = color;
        _materialBackground.SetColor("_EmissionColor", color);
    }


    private void OnMouseExit()
    {
        SetColorMaterialBackground(Color.white);
    }

    public Color ConvertToColor(float value)
    {
        // Only the red channels of the two colours are used, giving a grey: value 0 yields
        // colorBlack.r and value 1 yields colorWhite.r.
        float lerpedValue = Mathf.Lerp(colorBlack.r, colorWhite.r, value);
        return new Color(lerpedValue, lerpedValue, lerpedValue);
    }
}
