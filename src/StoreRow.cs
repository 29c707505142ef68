/*
 * Reads one bike store row into id, name, icon, prefab name, star count and three performance
 * values. A row with fewer than eight fields throws, and id 0 rejects it.
 */
using UnityEngine;

public class StoreRow : BaseRow
{
    public string Name { get; protected set; }
    public string Icon { get; protected set; }
    public string Prefab { get; protected set; }
    public int Star { get; protected set; }
    public float MaxSpeed { get; protected set; }
    public float AccSpeed { get; protected set; }
    public float Control { get; protected set; }

    public override bool Convert(string s)
    {
        var sa = s.Split(SEP);
        Id = ToInt(sa[0]);
        Name = ToString(sa[1]);
        Icon = ToString(sa[2]);
        Prefab = ToString(sa[3]);
        Star = ToInt(sa[4]);
        MaxSpeed = ToFloat(sa[5]);
        AccSpeed = ToFloat(sa[6]);
        Control = ToFloat(sa[7]);
        return Id != 0;
    }
}
