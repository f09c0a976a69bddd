using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// DOTween usage samples; nothing in the game references them here.
/// </summary>
public class Basics : MonoBehaviour
{
    public Transform cubeA;
    public Transform cubeB;
    public Image test;

    void Start()
    {
        // Recycling is off and safe mode is on, so errors from destroyed targets are logged rather
        // than thrown. Only errors are logged.
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        // Tweener using DOtween Shortcuts
        cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);

        // Tweener using DOTween DOTween.To methods
        DOTween.To(() => { return cubeB.position; }, x => { cubeB.position = x; }, new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
    }

    void myFunction(GameObject g) {
    }
}

public class Sequences : MonoBehaviour
{
    public Transform target;

    void Start()
    {
        // Create a sequence
        Sequence s = DOTween.Sequence();
        // Add a movement tween at the beginning
        s.Append(target.DOMoveY(2, 1));
        // Add a rotation tween running together with the movement
        s.Join(target.DORotate(new Vector3(0, 135, 0), 1));
        // Add a scale tween
        s.Append(target.DOScaleY(0.2f, 1));
        // Insert a relative movement tween at the beginning, lasting the whole sequence
        s.Insert(0, target.DOMoveX(4, s.Duration()).SetRelative());
        // Loop the whole sequence 4 times, back and forth
        s.SetLoops(4, LoopType.Yoyo);
    }
}
