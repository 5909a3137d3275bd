using System.Collections.Generic;

/// <summary>Reply envelope whose data is a list.</summary>
public class DataListAPI<T>
{
    public bool success;
    public List<T> data;
}
