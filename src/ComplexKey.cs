/*
 * Pairs two values into one composite dictionary key; the comparer counts two keys equal only when
 * both parts match, and hashes them by XOR of the parts' hashes.
 */
using System.Collections.Generic;

public class ComplexKey<TKey, TVal>
{
    public TKey key;
    public TVal val;

    public ComplexKey(TKey _type, TVal _id)
    {
        key = _type;
        val = _id;
    }

    public override string ToString()
    {
        return val + " " + key.ToString();
    }
}

public class ComplexKeyComparer<TType, TID> : IEqualityComparer<ComplexKey<TType, TID>>
{
    public bool Equals(ComplexKey<TType, TID> x, ComplexKey<TType, TID> y)
    {
        return EqualityComparer<TID>.Default.Equals(x.val, y.val) && EqualityComparer<TType>.Default.Equals(x.key, y.key);
    }

    public int GetHashCode(ComplexKey<TType, TID> obj)
    {
        // GetHashCode is called on both parts directly, so a null key or val throws here.
        return obj.val.GetHashCode() ^ obj.key.GetHashCode();
    }
}
