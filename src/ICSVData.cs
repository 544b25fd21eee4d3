using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A table read from a CSV TextAsset in Resources: the first row names the columns and the first
/// column holds each row's key.
/// </summary>
public abstract class ICSVData<T> : SingletonBase<T> where T : new()
{
    private Dictionary<string, Dictionary<string, string>> rows = new Dictionary<string, Dictionary<string, string>>();

    protected void InitData(string name)
    {
        TextAsset textAsset = Resources.Load<TextAsset>(name);
        string[] lines = textAsset.text.Replace("\r", "").Split('\n');
        string[] columns = lines[0].Split(',');
        for (int i = 1; i < lines.Length; i++)
        {
            if (string.IsNullOrEmpty(lines[i]))
            {
                continue;
            }
            string[] values = lines[i].Split(',');
            Dictionary<string, string> row = new Dictionary<string, string>();
            for (int j = 1; j < columns.Length && j < values.Length; j++)
            {
                row[columns[j]] = values[j];
            }
            rows[values[0]] = row;
        }
    }

    public string GetProperty(string column, string key)
    {
        return rows[key][column];
    }

    public int GetPropertyToInt(string column, string key)
    {
        return int.Parse(GetProperty(column, key));
    }
}
