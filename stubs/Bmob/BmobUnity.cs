// Bmob 云的替身（stand-in）：表里的行只存在内存里，本次运行有效（静态，换场景也在）
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BmobUnity : MonoBehaviour
{
    static Dictionary<string, List<Dictionary<string, string>>> tables = new Dictionary<string, List<Dictionary<string, string>>>();
    static int next;

    List<Dictionary<string, string>> Table(string table)
    {
        if (!tables.ContainsKey(table))
        {
            tables[table] = new List<Dictionary<string, string>>();
        }
        return tables[table];
    }

    /// <summary>
    /// 新建一行，返回它的 objectId
    /// </summary>
    public string Create(string table, Dictionary<string, string> fields)
    {
        Dictionary<string, string> row = new Dictionary<string, string>(fields);
        row["objectId"] = (++next).ToString();
        Table(table).Add(row);
        return row["objectId"];
    }

    public void Update(string table, string id, Dictionary<string, string> fields)
    {
        Dictionary<string, string> row = Table(table).First(r => r["objectId"] == id);
        foreach (KeyValuePair<string, string> f in fields)
        {
            row[f.Key] = f.Value;
        }
    }

    public List<Dictionary<string, string>> Find(string table)
    {
        return Table(table).ToList();
    }
}
