/*
 * Drives a player's on-screen character: it toggles paddles and a flag, fires animator triggers,
 * and flies one reusable arrow from a spawn transform to a target. SetTypingAnimation stores the
 * spawn point, target and completion callback that Shoot later reads, so it must run before Shoot.
 * The arrow's flight time depends on the current typing game type.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PlayerSkin : MonoBehaviour
{
    [SerializeField] private List<GameObject> paddles;
    [SerializeField] private GameObject flag;

    private Animator _animator;
    private GameObject _arrowPrefab;
    private Transform _arrowTarget;
    private Transform _arrowSpawnTrans;
    private Action _onShootDone;
    private GameObject _arrow;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    private void Start()
    {
        if (TypingGame.Instance != null) _arrowPrefab = TypingGame.Instance.ArrowPrefab;
        // When both game singletons exist, MathBattleGame's prefab wins because it is assigned
        // last.
        if (MathBattleGame.Instance != null) _arrowPrefab = MathBattleGame.Instance.ArrowPrefab;

        // Only one arrow is created per skin, and every shot reuses it; it stays hidden between
        // shots.
        _arrow = Instantiate(_arrowPrefab);
        _arrow.SetActive(false);
    }

    public void ShowPaddle()
    {
        foreach (var paddle in paddles)
        {
            paddle.SetActive(true);
        }
    }

    public void ShowFlag()
    {
        flag.SetActive(true);
    }

    public void HidePaddle()
    {
        foreach (var paddle in paddles)
        {
            paddle.SetActive(false);
        }
    }

    public void HideFlag()
    {
        flag.SetActive(false);
    }

    public void SetTypingAnimation(AnimationName state, Transform begin, Transform target, Action onShootDone)
    {
        // The trigger name is the enum member's name, so the animator's trigger parameters must be
        // spelled exactly like the enum members.
        _animator.SetTrigger(state.ToString());
        _arrowSpawnTrans = begin;
        _arrowTarget = target;
        _onShootDone = onShootDone;
    }

    public void Shoot()
    {
        _arrow.SetActive(true);
        _arrow.transform.position = _arrowSpawnTrans.position;
        _arrow.transform.LookAt(_arrowTarget);
        // Tween duration in seconds: practice mode uses TIME_ARROW_MOVE, other modes TIME_ARROW_MOVE_CERTIFICATE.
        var duration = TypingConfig.TIME_ARROW_MOVE_CERTIFICATE;

        if (TypingGameCollectData.Instance.GameType == TypingGameType.TYPING_PRACTICE)
        {
            duration = TypingConfig.TIME_ARROW_MOVE;
        }

        // The linear ease gives constant speed. On arrival the arrow hides and the stored callback
        // runs once, if one was given.
        _arrow.transform.DOMove(_arrowTarget.position, duration).SetEase(Ease.Linear).OnComplete(() =>
        {
            _arrow.SetActive(false);
            _onShootDone?.Invoke();
        });
    }

    public void SetSailingAnimation(SalingAnimationName animationName)
    {
        // The trigger name comes from the enum member's name, as in SetTypingAnimation.
        _animator.SetTrigger(animationName.ToString());
    }
}
