/*
 * Lifts and turns the target, then squashes it, while sliding it sideways throughout; plays four
 * yoyo loops.
 */
using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour
{
    public Transform target;

    void Start()
    {
        Sequence animationSequence = DOTween.Sequence();
        animationSequence.Append(target.DOMoveY(2, 1));
        animationSequence.Join(target.DORotate(new Vector3(0, 135, 0), 1));
        animationSequence.Append(target.DOScaleY(0.2f, 1));
        // Duration() here is 2 seconds from the two appended steps, so the X move spans both.
        animationSequence.Insert(0, target.DOMoveX(4, animationSequence.Duration()).SetRelative());
        animationSequence.SetLoops(4, LoopType.Yoyo);
    }

}
