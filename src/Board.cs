/*
 * Straight track segment from v1 to v2 with helpers for its angle, midpoint and extent. Angles run
 * from v1 towards v2, so swapping the ends changes the angle by 180 degrees. GetCenter and GetSize
 * each return one cached vector, which the next call overwrites.
 */
using UnityEngine;

public class Board {
	public string name = string.Empty;
    private Vector2D auxCenter = new Vector2D();
    private Vector2D auxSize = new Vector2D();
    public Vector2D v1 = new Vector2D();
    public Vector2D v2 = new Vector2D();

    /// <summary>
    /// Only the end points are taken, so the copy's name stays empty.
    /// </summary>
    public Board(Board other)
    {
        this.v1.Set(other.v1);
        this.v2.Set(other.v2);
    }
    
    public Board(Vector2D v1, Vector2D v2)
    {
        this.v1.Set(v1);
        this.v2.Set(v2);
    }

    public float GetAngleDegrees()
    {
        return Mathf.Rad2Deg * this.GetAngleRadians();
    }

    public float GetAngleRadians()
    {
        return Mathf.Atan2(this.v2.y - this.v1.y, this.v2.x - this.v1.x);
    }

    public Vector2D GetCenter()
    {
        this.auxCenter.Set((this.v1.x + this.v2.x) / 2f, (this.v1.y + this.v2.y) / 2f);
        return this.auxCenter;
    }

    public Vector2D GetSize()
    {
        this.auxSize.Set(Mathf.Abs(this.v1.x - this.v2.x), Mathf.Abs(this.v1.y - this.v2.y));
        return this.auxSize;
    }

    public void Set(Vector2D v1, Vector2D v2)
    {
        this.v1.Set(v1);
        this.v2.Set(v2);
    }
}
