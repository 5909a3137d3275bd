/*
 * Shows one balloon. On Start it picks a random sprite, Setup writes the word into wordText, and
 * touching a collider tagged Border destroys the balloon.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BallonSetting : SimpleSingleton<BallonSetting>
{
    [SerializeField] 
    private TMP_Text wordText;

    [SerializeField] 
    private Image imgBallon;

    [SerializeField] 
    private List<Sprite> sprtBalloon;

    void Awake()
    {
        this.gameObject.SetActive(true);
    }
    void Start()
    {
        LoadAvatarBallon();
    }

    private void LoadAvatarBallon()
    {
        // The integer form of Random.Range excludes its maximum, so with 4 sprites the index is 0
        // to 3. An empty list makes the indexer throw.
        imgBallon.sprite = sprtBalloon[Random.Range(0, sprtBalloon.Count)];
    }

    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag=="Border")
        {
            Debug.Log("Cham bien r");
            Destroy(gameObject);
        }
    }

    public void Setup(string wordOutput)
    {
        wordText.text = wordOutput;
    }
}
