/*
 * Reads one stage row into category, id, scene name and three star time limits; a zero or
 * unparsable id rejects the row.
 */
using UnityEngine;

public class StageRow : BaseRow
{
    public int Category { get; protected set; }
    public string Scene { get; protected set; }
    public float Star1 { get; protected set; }
    public float Star2 { get; protected set; }
    public float Star3 { get; protected set; }

    public override bool Convert(string s)
    {
        var sa = s.Split(SEP);
        Category = ToInt(sa[0]);
        Id = ToInt(sa[1]);
        Scene = ToString(sa[2]);
        Star1 = ToFloat(sa[3]);
        Star2 = ToFloat(sa[4]);
        Star3 = ToFloat(sa[5]);
        return Id != 0;
    }
}
