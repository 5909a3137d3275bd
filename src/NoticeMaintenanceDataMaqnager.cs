/*
 * Holds system notices grouped by category in plain data classes filled from the API, plus a
 * singleton that fetches them. GetSystemNotification replaces NoticeDatas with the received
 * categories sorted by categoryOrderBy and then calls onDone.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class BENoticeCategoryData
{
    public string id;
    public string categoryId;
    public string category;
    public int categoryOrderBy;
    public List<BENoticeItemData> listData;
}

public class BENoticeItemData
{
    public string id;
    public string title;
    public string description;
    public string categoryId;
    public string createdAt;
}

public class NoticeMaintenanceDataMaqnager : Singleton<NoticeMaintenanceDataMaqnager>
{
    public List<BENoticeCategoryData> NoticeDatas = new List<BENoticeCategoryData>();

    public void GetSystemNotification(Action onDone)
    {
        API.GetSystemNotification(x =>
        {
            // Sorts ascending, and categories with equal order keep their API order because
            // OrderBy is stable; the query runs when AddRange enumerates it.
            var orderDatas = x.OrderBy(a => a.categoryOrderBy);
            NoticeDatas.Clear();
            NoticeDatas.AddRange(orderDatas);
            // Called only after the reply arrives; onDone may be null.
            onDone?.Invoke();
        });
    }
}
