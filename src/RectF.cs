/// <summary>
/// Axis-aligned rectangle in which top is the smaller y and bottom the larger, as the bike's box
/// tests fill it. contains includes the left and top edges but not the right and bottom ones, and
/// is false for an empty or inverted rectangle. intersect needs strict overlap, so rectangles that
/// only touch do not count. On success it shrinks this rectangle to the overlap: x ranges 0..2 and
/// 1..3 leave 1..2.
/// </summary>
public class RectF
{
    public float left;
    public float right;
    public float top;
    public float bottom;

    public RectF()
    {
        this.left = 0f;
        this.right = 0f;
        this.top = 0f;
        this.bottom = 0f;
    }

    public RectF(float l, float r, float t, float b)
    {
        this.left = l;
        this.right = r;
        this.top = t;
        this.bottom = b;
    }

    public bool contains(float x, float y)
    {
        return ((((this.left < this.right) && (this.top < this.bottom)) && ((x >= this.left) && (x < this.right))) && ((y >= this.top) && (y < this.bottom)));
    }

    public bool intersect(float left, float top, float right, float bottom)
    {
        if (((this.left < right) && (left < this.right)) && ((this.top < bottom) && (top < this.bottom)))
        {
            if (this.left < left)
            {
                this.left = left;
            }
            if (this.top < top)
            {
                this.top = top;
            }
            if (this.right > right)
            {
                this.right = right;
            }
            if (this.bottom > bottom)
            {
                this.bottom = bottom;
            }
            return true;
        }
        return false;
    }

    public bool intersect(RectF r)
    {
        return this.intersect(r.left, r.top, r.right, r.bottom);
    }
}
