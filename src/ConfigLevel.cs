/*
 * Serializable level settings: pass threshold, question count, question rows and reward.
 */
using System;
[System.Serializable]
public class ConfigLevel
{
    public int Pass_number { get; set; }
    public int Question_number { get; set; }
    public Object[][] Questions { get; set; }
    public int Rewards { get; set; }
}
