// Small working replacements of the maker's IW library: achievements with their progress kept in
// PlayerPrefs, an object pool over Resources views, and the config store (the shipped defaults in
// Resources/Config.txt under the values set since, saved with PlayerPrefs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class IWAchive
{
    public string Id;
    public int TargetPoints;
    public Dictionary<string, string> RemoteId = new Dictionary<string, string>();
    public int CurrentPoints { get { return PlayerPrefs.GetInt("achive." + Id); } set { PlayerPrefs.SetInt("achive." + Id, value); } }
    public bool isAchived { get { return CurrentPoints >= TargetPoints; } }
}

/// <summary>The achievements are read from Resources/Achievements.txt: id, target points, Play Games id.</summary>
public class IWAchivementManager
{
    public static IWAchivementManager Instance { get { return Engine.Single<IWAchivementManager>(); } }
    public event Action<IWAchive, int> AchiveUpdateEvent;
    List<IWAchive> achives;

    public void Init()
    {
        achives = ((TextAsset)Resources.Load("Achievements")).text.Split('\n').Where(l => l.Trim() != "").Select(l => l.Trim().Split(' '))
            .Select(p => new IWAchive { Id = p[0], TargetPoints = int.Parse(p[1]), RemoteId = { { "gp", p[2] } } }).ToList();
    }

    public IWAchive GetAchiveByID(string id)
    {
        if (achives == null) Init();
        return achives.Find(a => a.Id == id);
    }

    public void UpdateAchive(string id, int points)
    {
        IWAchive achive = GetAchiveByID(id);
        achive.CurrentPoints += points;
        if (AchiveUpdateEvent != null) AchiveUpdateEvent(achive, points);
    }
}

public class IWPoolManager
{
    public static IWPoolManager Instance { get { return Engine.Single<IWPoolManager>(); } }
    readonly Dictionary<string, List<Transform>> pool = new Dictionary<string, List<Transform>>();

    public Transform CreateObject(string name)
    {
        List<Transform> free;
        if (pool.TryGetValue(name, out free) && free.Count > 0)
        {
            Transform t = free[0];
            free.RemoveAt(0);
            t.gameObject.SetActive(true);
            return t;
        }
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(name, typeof(GameObject)));
        go.name = name;
        return go.transform;
    }

    public void ReturnObject(Transform t)
    {
        t.gameObject.SetActive(false);
        if (!pool.ContainsKey(t.name)) pool[t.name] = new List<Transform>();
        pool[t.name].Add(t);
    }
}

public class IWConfigManager
{
    public static readonly IWConfigManager Instance = new IWConfigManager();
    readonly Dictionary<string, string> defaults = ((TextAsset)Resources.Load("Config")).text.Split('\n')
        .Where(l => l.Contains('=')).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1).Trim());

    public string GetParameterAsString(string key)
    {
        string value;
        return PlayerPrefs.GetString("config." + key, defaults.TryGetValue(key, out value) ? value : "");
    }

    public int GetParameterAsInt(string key, int defaultValue = 0)
    {
        int value;
        return int.TryParse(GetParameterAsString(key), out value) ? value : defaultValue;
    }

    public float GetParameterAsFloat(string key, float defaultValue = 0)
    {
        float value;
        return float.TryParse(GetParameterAsString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
    }

    public void SetParameterAsInt(string key, int value) { PlayerPrefs.SetString("config." + key, value.ToString()); }
    public void SetParameterAsFloat(string key, float value) { PlayerPrefs.SetString("config." + key, value.ToString(CultureInfo.InvariantCulture)); }
    public void SaveConfigs() { PlayerPrefs.Save(); }
}
