/*
 * Serializable data for a timed question set: CertificateData holds a time setting and a list of
 * CertificateQuestion records, each carrying question text, answer, language, level, an answer
 * time and timestamps kept as strings.
 */
using System.Collections.Generic;
using UnityEngine;
using Brirovel.Room;

[System.Serializable]
public class CertificateQuestion
{
    public string id;
    public int gameType;
    public string question;
    public string answer;
    public LanguageType language;
    public int level;
    public int timeToAnswer;
    public string externalId;
    public string createdAt;
    public string updatedAt;
    public string deletedAt;
}
[System.Serializable]
public class CertificateData
{
    public int timeSetting;
    public List<CertificateQuestion> questions;
}
