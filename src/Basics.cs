/*
 * Moves two cubes back and forth forever by the same relative offset.
 */
using UnityEngine;
using DG.Tweening;

public class Basics : MonoBehaviour
{

    public Transform cubeA;
    public Transform cubeB;

    void Start()
    {
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);

        // Generic getter/setter tween doing the same as the DOMove shortcut above.
        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1)
            .SetRelative().SetLoops(-1, LoopType.Yoyo);
    }


}
