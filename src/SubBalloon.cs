/*
 * Exposes a balloon's shooting point and avatar image, both set in the Inspector, which
 * TypingBalloon reads through BalloonHolder.GetSubBalloon.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubBalloon : MonoBehaviour
{
    [SerializeField]
    private Transform transShoot;

    [SerializeField]
    private Image balloonAvatar;

    public Transform ShootPos
    {
        get
        {
            return this.transShoot;
        }
    }

    public Image BalloonAvatar
    {
        get 
        {
            return this.balloonAvatar;
        }
    }
}
