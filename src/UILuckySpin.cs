/*
 * Displays the lucky-spin ticket count and the progress toward spin-count milestones. SetActive
 * waits until the manager's milestone list has entries, then Init copies the ticket and spin
 * counts from the manager, writes the texts, initializes each milestone view and fills the bar.
 * UpdateData refreshes the counts without redrawing, and UpdateBackGround asks each milestone to
 * re-check whether it is now claimable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EduGame;
using EduGame.APIDataType;
using TMPro;
using SslSocket.Enum;


public class UILuckySpin : MonoBehaviour
{
    [Header("UI")]
    [SerializeField] private Text txtNumberTicket;
    [SerializeField] private TMP_Text txtProgress;

    [Header("Progress")] [SerializeField] private Image imgSlider;
    [SerializeField] private Image imgSliderBar;
    [SerializeField] private List<WheelAccumulationPrize> wheelAccumulationPrizes = new List<WheelAccumulationPrize>();
    [SerializeField] private Image imgFlow;
    public int Ticket;
    public int NumberToArchive;
    /// <summary>
    /// Milestone views read NumberToArchive through this instance when deciding whether they can be
    /// claimed.
    /// </summary>
    public static UILuckySpin Instance;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {

    }

    void Update()
    {
    }

    public void SetActive()
    {
        StartCoroutine(IE_SetUpData());
    }

    public IEnumerator IE_SetUpData()
    {
        while (DailyBenefitManager.Instance.WheelAccummulations.Count == 0)
        {
            DailyBenefitManager.Instance.WheelAccummulations.Clear();
            yield return null;
        }

        Init();
    }

    public void Init()
    {
        Ticket = DailyBenefitManager.Instance.WheelTicket;
        NumberToArchive = DailyBenefitManager.Instance.TimesOfSpinned;
        SetProgress();
        SetNumberTicket();
        GetListAccummulation();
        FillProgress();
    }

    void GetListAccummulation()
    {
        // Views are matched to milestones by index, so the serialized list needs at least as many
        // views as there are milestones.
        for (int i = 0; i < DailyBenefitManager.Instance.WheelAccummulations.Count; i++)
        {
            wheelAccumulationPrizes[i].Init(DailyBenefitManager.Instance.WheelAccummulations[i]);
        }
    }

    public void FillProgress()
    {
        var width = imgSliderBar.rectTransform.rect.width;
        var xPosFlow = imgFlow.transform.localPosition.x;
        var yPosFlow = imgFlow.transform.localPosition.y;
        imgFlow.gameObject.SetActive(false);
        // Piecewise fill: 0–10 spins cover 0–0.2, 10–30 cover 0.2–0.5, 30–50 cover 0.5–0.8, and
        // beyond 50 each further 50 adds 0.2, reaching 1.0 at 100; e.g. 20 spins gives 0.2 +
        // 10*0.3/20 = 0.35.
        if (NumberToArchive <= 10)
        {
            imgSliderBar.fillAmount = NumberToArchive * 0.2f / 10;
        }
        else if (NumberToArchive <= 30)
        {
            imgSliderBar.fillAmount = 0.2f + ((NumberToArchive - 10) * 0.3f / 20);
        }
        else if (NumberToArchive <= 50)
        {
            imgSliderBar.fillAmount = 0.5f + ((NumberToArchive - 30) * 0.3f / 20);
        }
        else
        {
            imgSliderBar.fillAmount = 0.8f + ((NumberToArchive - 50) * 0.2f / 50);
        }

        imgFlow.transform.localPosition = new Vector3(xPosFlow + (NumberToArchive / 100 )* width, yPosFlow, 0);
    }

    public void SetNumberTicket()
    {
        txtNumberTicket.text = $"{Ticket}";
    }

    public void SetProgress()
    {
        txtProgress.text = $"{NumberToArchive}";
    }

    public void UpdateData()
    {
        NumberToArchive = DailyBenefitManager.Instance.TimesOfSpinned;
        Ticket = DailyBenefitManager.Instance.WheelTicket;
    }

    /// <summary>
    /// Call after UpdateData so milestone views compare against the new spin count.
    /// </summary>
    public void UpdateBackGround()
    {
        foreach (var wheelPrize in wheelAccumulationPrizes)
        {
            wheelPrize.UpdateBg();
        }
    }
}
