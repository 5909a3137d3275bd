/*
 * Models one seat a player can occupy: it exposes where a player sits, shows or hides an invite
 * button, and hands out the sitting transform only while IsAvailable is true.
 */
using UnityEngine;
using UnityEngine.UI;
using Brirovel.Common.Enum;

public class SailingChair : MonoBehaviour
{
    #region FIELD

    [SerializeField]
    private GameObject model;
    
    [SerializeField]
    private Button btnInvite;

    [SerializeField]
    private Transform sittingPos;

    #endregion FIELD

    #region PROPERTY

    public bool IsAvailable { get; set; } = true;
    public Transform SittingPos { get { return sittingPos; } }
    public string PlayerName { get; set; }

    #endregion PROPERTY

    #region BEHAVIOUR METHOD

    void Start()
    {
        // btnInvite must be assigned in the inspector, because the click listener is registered on
        // it once, at Start.
        btnInvite.onClick.AddListener(OnClickInvite);
    }

    #endregion BEHAVIOUR METHOD

    #region METHOD

    private void OnClickInvite()
    {
        CustomLogger.LogErrorOfOther("invite");
    }

    public void ShowIconInvite()
    {
        btnInvite.gameObject.SetActive(true);
    }

    public void HideIconInvite()
    {
        btnInvite.gameObject.SetActive(false);
    }

    public Transform GetSittingPosAvailable()
    {
        // An occupied seat returns null, so callers must check the result before placing a player
        // on it.
        if (IsAvailable)
        {
            return sittingPos;
        }

        return null;
    }

    #endregion METHOD
}
