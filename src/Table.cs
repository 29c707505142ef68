using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;

public class Table<T> where T : BaseRow, new()
{
	private Dictionary<int, T> dict;

	public static readonly string[] ENTER = new string[] {"\r\n"};

	public Table()
	{
		dict = new Dictionary<int, T>();
	}

	public bool IsLoaded
	{
		get;
		protected set;
	}

	public IEnumerator LoadDataAsync(string fileName)
	{
		ResourceRequest request = Resources.LoadAsync<TextAsset>("DataTable/" + fileName);
		while (!request.isDone)
        {
            yield return 0;
        }

        if (request.asset)
        {
            LoadData(Decrypt((request.asset as TextAsset).bytes));
        }
	}

	void LoadData(string dataStr)
	{
		if (IsLoaded)
        {
            return;
        }

        var sa = dataStr.Split(ENTER, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 3, iMax = sa.Length; i < iMax; ++i)
        {
            var row = new T();
            if (i == 3)
            {
                FirstRow = row;
            }

            if (i == iMax - 1)
            {
                LastRow = row;
            }

            if (!row.Convert(sa[i]))
            {
                break;
            }

            if (dict.ContainsKey(row.Id))
            {
                Debug.LogWarningFormat("{0}: Repeat Id - {1}", typeof(T).ToString(), row.Id);
                continue;
            }
            dict.Add(row.Id, row);
        }

        IsLoaded = true;
	}

	public T[] GetRows()
	{
		var rows = new T[dict.Count];
		dict.Values.CopyTo(rows, 0);
		return rows;
	}

	public T GetRow(int id)
	{
		if (dict.ContainsKey(id))
		{
			return dict[id];
		}

        Debug.LogError(string.Format("{0}: Id = {1} can not find!", typeof(T).ToString(), id));
        return null;
	}

	public T FirstRow { get; protected set; }

	public T LastRow { get; protected set; }

	public int RowCount
	{
		get
		{
			return dict.Count;
		}
	}

    public static string ToUTF8String(byte[] bytes)
    {
        var ret = System.Text.Encoding.Convert(System.Text.Encoding.Default, System.Text.Encoding.UTF8, bytes);
        return System.Text.Encoding.UTF8.GetString(ret);
    }

    public static string Decrypt(byte[] bytes)
    {
        for (int i = 0; i < bytes.Length; ++i)
        {
            bytes[i] = (byte)(~bytes[i]);
        }
        return System.Text.Encoding.UTF8.GetString(bytes);
    }

    public static string TablePATH
    {
        get
        {
            string path = string.Empty;
            #if UNITY_EDITOR
            path = Application.dataPath + "/Resources/DataTable/";
            #elif UNITY_ANDROID
            path = "jar:file://" + Application.dataPath + "!/assets/";
            #elif UNITY_IPHONE
            path = Application.dataPath + "/Raw/DataTable_Encrpt/";
            #endif
            return path;
        }
    }
}
