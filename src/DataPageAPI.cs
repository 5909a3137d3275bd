using System.Collections.Generic;

/// <summary>Reply envelope whose data is one page of results.</summary>
public class DataPageAPI<T>
{
    public Page data;

    public class Page
    {
        public List<T> results;
    }
}
