/*
 * Holds a notice text and confirm and cancel buttons; it defines no behaviour.
 */
using Brirovel.Common.DTO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RoomNotify : MonoBehaviour
{
    [SerializeField] private TMP_Text txtNotify;
    [SerializeField] private Button btnConfirm;
    [SerializeField] private Button btnCancel;


}
