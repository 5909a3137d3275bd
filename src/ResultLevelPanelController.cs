/*
 * Sets up the end-of-level result panel each time it is enabled and runs a 60-second countdown on
 * the level button. A score below the pass threshold shows the shortfall and a replay action. A
 * passing score shows the reward and total time and advances the stored game level. Both branches
 * wire LevelButton to clear the UI and replay, and when the countdown reaches zero that button's
 * click is invoked automatically. The home button resets the game and returns to level selection.
 */
using EduGame.APIDataType;
using System;
using Duck.Http.Service;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ResultLevelPanelController : MonoBehaviour
{
    public Text TimeResult;
    public GameObject TimeRe;
    public GameObject WinCha;
    public GameObject LoseCha;
    public Text ScoreLabel;
    public Button LevelButton;
    public Button LeaderboardButton;
    public Button HomeButton;
    public Text StatusLabel;
    float TimeCountDown = 60;
    System.DateTime endDate = DateTime.MinValue;
    public bool timerIsRunning = false;

    bool passLevel;

    void Awake()
    {
        timerIsRunning = true;
    }


    private void OnEnable()
    {
        HomeButton.GetComponentInChildren<Text>().text = "Chọn level";
        // Listeners are cleared before new ones are added, so enabling the panel again doesn't
        // stack handlers.
        HomeButton.onClick.RemoveAllListeners();
        LevelButton.onClick.RemoveAllListeners();
        TimeCountDown = 60;
        timerIsRunning = true;

        HomeButton.onClick.AddListener(() =>
        {
            GameUIController.Instance.ClearUIGame();
            GameController.Instance.ResetGame();
            GameUIController.Instance.ChoosingLevelPanel.SetActive(true);
            GameController.SetGameState(GameState.Init);
        });

        if (GameController.Score < ReadDataFormJson.passQuestion)
        {
            passLevel = false;
            ScoreLabel.gameObject.SetActive(passLevel);
            // With passQuestion 10 and a score of 7, the label asks for 3 more words.
            StatusLabel.text = string.Format("Còn thiếu {0} từ nữa.Cố lên!", ReadDataFormJson.passQuestion - GameController.Score);
            LevelButton.onClick.AddListener(() =>
            {
                GameUIController.Instance.ClearUIGame();
                GameUIController.Instance.GamePanel.SetActive(true);
                GamePanelController.Instance.OnReplayGame();
            });
            TimeRe.SetActive(false);
            LoseCha.SetActive(true);
            WinCha.SetActive(false);

        }
        else
        {
            StatusLabel.text = "Chúc mừng con";
            passLevel = true;
            ScoreLabel.gameObject.SetActive(passLevel);
            ScoreLabel.text = string.Format("Thưởng: {0}", ReadDataFormJson.rewardQuestion);
            // Diem ranks by reward first and speed second: a reward of 5 with TimeTotal 200 gives
            // 5000000 + 800 = 5000800. Here it is only logged.
            float showTime = 1000 - GamePanelController.Instance.TimeTotal;
            int Diem = (int)((ReadDataFormJson.rewardQuestion * 1000000) + showTime);
            Debug.Log("post highscore: " + showTime + " : " + Diem);


            // The level advances as soon as the panel is shown, before the player presses the
            // button.
            GameController.SetLevelGame(GameController.levelGame + 1);
            LevelButton.onClick.AddListener(() =>
            {
                GameUIController.Instance.ClearUIGame();
                GameUIController.Instance.GamePanel.SetActive(true);
                GamePanelController.Instance.OnReplayGame();
            });
            TimeResult.text = string.Format("Tổng thời gian: {0}", GamePanelController.Instance.TimeTotal);
            TimeRe.SetActive(true);
            WinCha.SetActive(true);
            LoseCha.SetActive(false);
        }
    }

    void Update()
    {
        TimeCountDownResult();
    }
    void TimeCountDownResult()
    {
        if (timerIsRunning)
        {
            if (TimeCountDown > 0)
            {

                TimeCountDown -= Time.deltaTime;
                if (passLevel)
                    DisplayTime("Chơi tiếp", TimeCountDown);
                else DisplayTime("Chơi lại", TimeCountDown);

            }
            else
            {
                Debug.Log("Time has run out!");
                // Clamped to zero and stopped, so the automatic click fires only once per enable.
                TimeCountDown = 0;
                timerIsRunning = false;
                LevelButton.onClick.Invoke();

            }
        }
    }

    void DisplayTime(string status, float timeToDisplay)
    {
        // Adds one before taking the value modulo 60: 30.5 remaining becomes 31.5 and shows 31s,
        // while 59.3 becomes 60.3, which turns into 0.3 and shows 00s.
        timeToDisplay += 1;
        float minutes = Mathf.FloorToInt(timeToDisplay % 60);
        LevelButton.GetComponentInChildren<Text>().text = String.Format("{0} {1:00}s", status, minutes);
    }
}
