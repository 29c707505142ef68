/*
 * Loads the stage and store tables one after another, each finishing before the next starts. It
 * then frees unused resources and runs the callback, which marks the point where both tables are
 * filled. Once IsLoaded is set, later calls return at once.
 */
using UnityEngine;
using System;
using System.Collections;

public static class TableManager
{
    public static IEnumerator LoadDataAsync(MonoBehaviour mono, Action callback = null)
    {
        if (IsLoaded)
        {
            yield break;
        }

        IsLoaded = false;
        StageTable = new Table<StageRow>();
        yield return mono.StartCoroutine(StageTable.LoadDataAsync("StageTable"));

        StoreTable = new Table<StoreRow>();
        yield return mono.StartCoroutine(StoreTable.LoadDataAsync("StoreTable"));

        IsLoaded = true;

        Resources.UnloadUnusedAssets();

        if (callback != null)
        {
            callback();
        }
    }

    public static bool IsLoaded
    {
        get;
        private set;
    }

    public static Table<StageRow> StageTable
    {
        get;
        private set;
    }

    public static Table<StoreRow> StoreTable
    {
        get;
        private set;
    }
}
