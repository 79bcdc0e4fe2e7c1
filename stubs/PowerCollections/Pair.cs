// Stands in for Wintellect.PowerCollections.Pair<TFirst,TSecond>: two public fields with value equality,
// hashing and ordering (First, then Second), so a pair can key a hash or a sorted dictionary.
using System;
using System.Collections.Generic;

namespace Wintellect.PowerCollections
{
    [Serializable]
    public struct Pair<TFirst, TSecond> : IEquatable<Pair<TFirst, TSecond>>, IComparable<Pair<TFirst, TSecond>>, IComparable
    {
        public TFirst First;
        public TSecond Second;

        public Pair(TFirst first, TSecond second)
        {
            First = first;
            Second = second;
        }

        public bool Equals(Pair<TFirst, TSecond> other)
        {
            return EqualityComparer<TFirst>.Default.Equals(First, other.First)
                && EqualityComparer<TSecond>.Default.Equals(Second, other.Second);
        }

        public override bool Equals(object obj)
        {
            return obj is Pair<TFirst, TSecond> other && Equals(other);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(
                First == null ? 0 : EqualityComparer<TFirst>.Default.GetHashCode(First),
                Second == null ? 0 : EqualityComparer<TSecond>.Default.GetHashCode(Second));
        }

        public int CompareTo(Pair<TFirst, TSecond> other)
        {
            int result = Comparer<TFirst>.Default.Compare(First, other.First);
            return result != 0 ? result : Comparer<TSecond>.Default.Compare(Second, other.Second);
        }

        int IComparable.CompareTo(object obj)
        {
            if (!(obj is Pair<TFirst, TSecond> other))
            {
                throw new ArgumentException("not a " + GetType().Name, nameof(obj));
            }
            return CompareTo(other);
        }

        public static bool operator ==(Pair<TFirst, TSecond> a, Pair<TFirst, TSecond> b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(Pair<TFirst, TSecond> a, Pair<TFirst, TSecond> b)
        {
            return !a.Equals(b);
        }

        public override string ToString()
        {
            return "First: " + First + ", Second: " + Second;
        }
    }
}
