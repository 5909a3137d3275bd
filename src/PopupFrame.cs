/*
 * Builds the list of avatar frames the user has unlocked. ProcessApiData turns the user's level
 * into a frame count. Init then destroys the previous frame buttons and instantiates that many new
 * ones. Frame i gets the wing sprite from ImgFrames[0], the banner from ImgFrames[1] at index i,
 * and its own index.
 */
using System.Collections.Generic;
using SslSocket.ResponseDTO;
using UnityEngine;
using UnityEngine.UI;

public class PopupFrame : MonoBehaviour
{
    [SerializeField] private ProFileFrameAvatar frame;
    [SerializeField] private Transform content;
    [SerializeField] private Image background;
    [SerializeField] private Common.ListImgFrame imageFrames;

    private List<ProFileFrameAvatar> _listFrame = new List<ProFileFrameAvatar>();
    private int _frameNum;

    public void Init()
    {
        ProcessApiData();

        // The old buttons are destroyed so that reopening the popup does not duplicate frames.
        if (_listFrame.Count > 0)
        {
            foreach (var item in _listFrame)
            {
                Destroy(item.gameObject);
            }

            _listFrame.Clear();
        }

        for (int i = 0; i < _frameNum; i++)
        {
            var item = Instantiate(frame, content);
            // Both sprite arrays need at least _frameNum entries, which can be as many as 11.
            item.SetSprite(imageFrames.ImgFrames[0].img[i], imageFrames.ImgFrames[1].img[i], i);
            _listFrame.Add(item);
        }
    }

    private void ProcessApiData()
    {
        // Later checks overwrite earlier ones, so the highest threshold reached wins. Level 30
        // passes 26 but not 35, giving 5; level 10 gives 2 and level 11 gives 3. A negative level
        // leaves the previous count, which is 0 on first use.
        int level = Singleton<Config>.Instance.UserInfo.level;

        // Tính là Lv10- 
        if (level >= 0)
        {
            _frameNum = 1;
        }

        // Lv11 - Lv25 
        if (level >= 10)
        {
            _frameNum = 2;
        }

        if (level >= 11)
        {
            _frameNum = 3;
        }

        // Lv26 – Lv35 
        if (level >= 25)
        {
            _frameNum = 4;
        }

        if (level >= 26)
        {
            _frameNum = 5;
        }

        // Lv36 – Lv50 
        if (level >= 35)
        {
            _frameNum = 6;
        }

        if (level >= 36)
        {
            _frameNum = 7;
        }

        // Lv51 – Lv70 
        if (level >= 50)
        {
            _frameNum = 8;
        }

        if (level >= 51)
        {
            _frameNum = 9;
        }

        // Lv71 - > 
        if (level >= 70)
        {
            _frameNum = 10;
        }

        if (level >= 71)
        {
            _frameNum = 11;
        }
    }

    private void SetData()
    {
        // Reapplies the sprites to the existing buttons by position, without creating or removing
        // any.
        for (var i = 0; i < _listFrame.Count; i++)
        {
            _listFrame[i].SetSprite(imageFrames.ImgFrames[0].img[i], imageFrames.ImgFrames[1].img[i], i);
        }
    }
}
