// Stand-in for the frame8 adapter's LazyList: a list of a set length whose items are made on first read.
using System;
using System.Collections.Generic;

namespace frame8.ScrollRectItemsAdapter.Util
{
    public class LazyList<T>
    {
        readonly Func<int, T> mNewValueCreator;
        readonly Dictionary<int, T> mMade = new Dictionary<int, T>();

        public int Count { get; private set; }

        public LazyList(Func<int, T> newValueCreator)
        {
            mNewValueCreator = newValueCreator;
        }

        public T this[int index]
        {
            get
            {
                if (index < 0 || index >= Count)
                {
                    throw new ArgumentOutOfRangeException("index", index, "LazyList has " + Count + " items");
                }
                T value;
                if (!mMade.TryGetValue(index, out value))
                {
                    mMade[index] = value = mNewValueCreator(index);
                }
                return value;
            }
        }

        public void InitWithNewCount(int count)
        {
            mMade.Clear();
            Count = count;
        }

        public void Clear()
        {
            InitWithNewCount(0);
        }
    }
}
