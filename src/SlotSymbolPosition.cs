using System;

public class SlotSymbolPosition
{
    public int reel;
    public int row;

    public SlotSymbolPosition()
    {
        this.reel = 0;
        this.row = 0;
    }

    public SlotSymbolPosition(int reel, int row)
    {
        this.reel = reel;
        this.row = row;
    }

    // the next 3 functions make it possible to use position as a dictionary key

    public override bool Equals(Object obj)
    {
        if (obj == null)
            return false;

        SlotSymbolPosition p = obj as SlotSymbolPosition;
        // The cast to Object compares references, so the overloaded == below is not called here.
        if ((Object)p == null)
            return false;

        return (this.reel == p.reel) && (this.row == p.row);
    }

    public override int GetHashCode()
    {
        // Equal positions always hash alike. Mirrored pairs such as (1,2) and (2,1) share a hash,
        // because xor gives 3 for both.
        return (this.reel ^ this.row);  // xor
    }

    public static bool operator ==(SlotSymbolPosition a, SlotSymbolPosition b)
    {
        // If both are null, or both are same instance, return true.
        if (System.Object.ReferenceEquals(a, b))
            return true;

        // If one is null, but not both, return false.
        if (((object)a == null) || ((object)b == null))
            return false;

        // Return true if the fields match:
        return (a.reel == b.reel) && (a.row == b.row);
    }

    public static bool operator !=(SlotSymbolPosition a, SlotSymbolPosition b)
    {
        return !(a == b);
    }
}
