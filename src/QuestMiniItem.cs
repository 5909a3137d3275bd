/*
 * Declares a component with no fields or behaviour of its own.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class QuestMiniItem : MonoBehaviour
{
    
}
