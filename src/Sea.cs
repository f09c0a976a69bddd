/*
 * Rocks an object back and forth about one axis: on enable it shifts the angle by minus amount,
 * then a relative DOTween rotation of twice amount loops forever in yoyo mode, so the object
 * swings evenly around its starting angle.
 */
using UnityEngine;
using DG.Tweening;

public class Sea : MonoBehaviour {


	Tween tween;
	Sequence sequence;

    public enum Axis { X, Y, Z }

    public Axis axis = Axis.Z;

    public int amount = -2;

    public float length = 0.5f;

    public AnimationCurve ease;

    void OnEnable()
	{
		// Example: amount -2 on Z from 0 moves to 2 degrees; the tween then turns by -4 to -2 and
		// back, each leg taking length seconds.
		if (axis == Axis.Z)
			transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z- amount);
		if (axis == Axis.X)
			transform.localEulerAngles = new Vector3(transform.localEulerAngles.x- amount, transform.localEulerAngles.y, transform.localEulerAngles.z);
		if (axis == Axis.Y)
			transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y - amount, transform.localEulerAngles.z);


		if (axis == Axis.Z)
			tween = transform.DORotate (new Vector3 (0, 0, amount * 2), length).SetRelative ().SetLoops (-1, LoopType.Yoyo).SetEase (ease);
		
		if (axis == Axis.X)
			tween = transform.DORotate (new Vector3 (amount * 2, 0,0), length).SetRelative ().SetLoops (-1, LoopType.Yoyo).SetEase (ease);		

		if (axis == Axis.Y)
			tween = transform.DORotate (new Vector3 (0,amount * 2,0), length).SetRelative ().SetLoops (-1, LoopType.Yoyo).SetEase (ease);
    }

	void OnDisable()
	{
        // Kill(false) stops the loop without jumping to the tween's end, leaving the object at its
        // current angle.
        tween.Kill(false);
	}

}
