/*
 * Shows short floating text messages under this transform, stacked downward in arrival order. Each
 * message gets its own tweens plus two coroutines that fade it out and later destroy it, and
 * SetOrder re-spaces the stack on every add and removal.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class MessageCenter : MonoBehaviour {

    public GameObject messageGO;
    public Color MessageColor;
    List<Transform> spawnedMessages = new List<Transform>();
    public float spaceBetween = 20;

    /// <summary>
    /// With length 2.5 a message shrinks from double scale while fading in over 0.3125 s, starts
    /// fading out at 1.875 s for 0.625 s, and is destroyed at 2.5 s.
    /// </summary>
    public void ShowFeedbackMessage(string message, float length , bool moveUp = false) {
        GameObject freshText = Instantiate(messageGO);
        spawnedMessages.Add(freshText.transform);
        freshText.transform.SetParent(transform);
        Text freshTextTexty = freshText.GetComponent<Text>();
        freshTextTexty.text = message;
        RectTransform freshTextRect = freshText.GetComponent<RectTransform>();
        freshTextRect.position = transform.position;
        if (moveUp) {
            freshTextRect.DOLocalMoveY(freshTextRect.localPosition.y + 5, length);
        }
        FadeIn(length, freshText);
        StartCoroutine(waitandFade(length, freshText));
        StartCoroutine(waitandDie(length, freshText));
        SetOrder();
    }

    void FadeIn(float length, GameObject freshText) {
        float aLittle = length / 8;
        freshText.transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);
        freshText.transform.DOScale(Vector3.one, aLittle);
        freshText.GetComponent<Text>().DOColor(MessageColor, aLittle);
    }

    IEnumerator waitandFade(float length, GameObject freshText) {
        float aLittle = length / 4;
        yield return new WaitForSeconds(aLittle*3);
        freshText.GetComponent<Text>().DOColor(Color.clear, aLittle);
    }

    IEnumerator waitandDie(float length, GameObject freshMeat) {
        yield return new WaitForSeconds(length);
        spawnedMessages.Remove(freshMeat.transform);
        Destroy(freshMeat);
        SetOrder();
    }

    public void ClearAll() {
        // Only empties the list; messages stay on screen until their own waitandDie destroys them,
        // where the failed Remove is ignored.
        spawnedMessages.Clear();
    }

    void SetOrder() {
        for (int i = 0; i < spawnedMessages.Count; i++) {
            // Index 0, the oldest, sits at this transform's height and each later one spaceBetween
            // lower, e.g. 40 down for the third with the default 20.
            spawnedMessages[i].transform.DOMoveY(transform.position.y - (spaceBetween * i),0.2f);
        }
    }
}
