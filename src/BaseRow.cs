/*
 * Parses the text fields of one table row into ints, floats, Unity vectors, rects and lists of
 * them. Subclasses override Convert to split a row on SEP and pass each field to these static
 * helpers. Compound values inside one field separate their numbers with SEP1, and bad numbers read
 * as zero instead of throwing.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class BaseRow
{
    /// <summary>
    /// SEP splits a row into fields, and SEP1 splits the numbers within one field.
    /// </summary>
    public const char SEP = ',';
    public const char SEP1 = ';';
    public const char SEP2 = '_';

    public int Id { get; protected set; }

    /// <summary>
    /// Returning false rejects the row, and the table loader stops reading at that row; the base
    /// version rejects every row.
    /// </summary>
    public virtual bool Convert(string s)
    {
        return false;
    }

    public static string ToString(string s)
    {
        return s;
    }

    public static int ToInt(string s)
    {
        // TryParse leaves ret at 0 on failure, so "abc" or an empty field reads as 0.
        var ret = 0;
        int.TryParse(s, out ret);
        return ret;
    }

    public static float ToFloat(string s)
    {
        var ret = 0f;
        // Invariant culture keeps '.' as the decimal point on any device locale, and
        // AllowThousands also accepts "1,234.5" as 1234.5.
        float.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out ret);
        return ret;
    }

    public static Vector3 ToVector3(string s)
    {
        var ret = Vector3.zero;
        var sa = s.Split(SEP1);
        // Only the first three parts are read and missing ones stay 0, so "1;2" gives (1,2,0) and
        // "1;2;3;4" ignores the 4.
        for (int i = 0, iMax = sa.Length > 3 ? 3 : sa.Length; i < iMax; ++i)
        {
            if (i == 0) ret.x = ToFloat(sa[0]);
            else if (i == 1) ret.y = ToFloat(sa[1]);
            else ret.z = ToFloat(sa[2]);
        }
        return ret;
    }

    public static Vector2 ToVector2(string s)
    {
        // Unity's implicit Vector3 to Vector2 conversion drops z.
        return ToVector3(s);
    }

    public static List<int> ToListInt(string s)
    {
        var sa = s.Split(SEP1);
        List<int> ret = new List<int>();
        for (int i = 0, iMax = sa.Length; i < iMax; ++i)
        {
            ret.Add(ToInt(sa[i]));
        }
        return ret;
    }

    public static List<float> ToListFloat(string s)
    {
        var sa = s.Split(SEP1);
        List<float> ret = new List<float>();
        for (int i = 0, iMax = sa.Length; i < iMax; ++i)
        {
            ret.Add(ToFloat(sa[i]));
        }
        return ret;
    }

    public static List<Vector2> ToListVector2(string s)
    {
        List<Vector2> ret = new List<Vector2>();
        var list = ToListFloat(s);
        // Reads numbers in pairs and drops an odd trailing one, so "1;2;3" yields only (1,2).
        for (int i = 0, iMax = list.Count; i < iMax - 1; i += 2)
        {
            Vector2 v = new Vector2();
            v.x = list[i];
            v.y = list[i + 1];
            ret.Add(v);
        }
        return ret;
    }

    public static List<Vector3> ToListVector3(string s)
    {
        List<Vector3> ret = new List<Vector3>();
        var list = ToListFloat(s);
        for (int i = 0, iMax = list.Count; i < iMax - 2; i += 3)
        {
            Vector3 v = new Vector3();
            v.x = list[i];
            v.y = list[i + 1];
            v.z = list[i + 2];
            ret.Add(v);
        }
        return ret;
    }

    public static Rect ToRect(string s)
    {
        var ret = new Rect();
        var sa = s.Split(SEP1);
        // Parts map in order to x, y, width and height; any past four are ignored.
        for (int i = 0, iMax = sa.Length > 4 ? 4 : sa.Length; i < iMax; ++i)
        {
            if (i == 0) ret.x = ToFloat(sa[i]);
            else if (i == 1) ret.y = ToFloat(sa[i]);
            else if (i == 2) ret.width = ToFloat(sa[i]);
            else if (i == 3) ret.height = ToFloat(sa[i]);
        }
        return ret;
    }

    public static List<Rect> ToListRect(string s)
    {
        List<Rect> ret = new List<Rect>();
        var list = ToListFloat(s);
        for (int i = 0, iMax = list.Count; i < iMax - 3; i += 4)
        {
            Rect v = new Rect();
            v.x = list[i];
            v.y = list[i + 1];
            v.width = list[i + 2];
            v.height = list[i + 3];
            ret.Add(v);
        }
        return ret;
    }
}
