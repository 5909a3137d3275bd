/*
 * Shows a balloon with a random sprite and a text label. destroyBalloon hides the text and swaps
 * in a random broken sprite after half a second, then removes the object at one and a half
 * seconds. destroyBalloonFail removes the object at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Balloon : MonoBehaviour {

    public static Balloon Instance;
    public List<Sprite> balloon;
    public Text balloonText;
    public List<Sprite> breakBallon;
    public GameObject bgText;

    public GameObject scaleBalloon;

    void Start() {
        this.gameObject.GetComponent<Image>().sprite = balloon[Random.Range(0, balloon.Count)];
    }

    public void destroyBalloon() {
        Destroy(this.gameObject, 1.5f);
        StartCoroutine(DelayTime());
    }

    public void destroyBalloonFail() {
        Destroy(this.gameObject);
    }

    public void setUp(string text) {
        this.balloonText.text = text;
    }

    IEnumerator DelayTime() {
        yield return new WaitForSeconds(0.5f);
        bgText.SetActive(false);
        this.gameObject.GetComponent<Image>().sprite = breakBallon[Random.Range(0, breakBallon.Count)];
    }
}
