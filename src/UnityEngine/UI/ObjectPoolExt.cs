using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class ObjectPoolExt<T> where T : new()
    {
        private readonly Stack<T> mStack = new Stack<T>();
        private readonly Action<T> mActionOnGet;
        private readonly Action<T> mActionOnRelease;

        public ObjectPoolExt(Action<T> actionOnGet, Action<T> actionOnRelease)
        {
            mActionOnGet = actionOnGet;
            mActionOnRelease = actionOnRelease;
        }

        public T Get()
        {
            // The pool creates a new element only when it is empty. The get callback runs on new
            // and reused elements alike.
            T element = mStack.Count == 0 ? new T() : mStack.Pop();
            if (mActionOnGet != null)
            {
                mActionOnGet(element);
            }
            return element;
        }

        public void Release(T element)
        {
            // A second release of the same element is logged and ignored, so the stack never holds
            // it twice. The check is linear in the pool's size.
            if (mStack.Count > 0 && mStack.Contains(element))
            {
                Debug.LogError("Internal error. Trying to destroy object that is already released to pool.");
                return;
            }
            if (mActionOnRelease != null)
            {
                mActionOnRelease(element);
            }
            mStack.Push(element);
        }
    }
}
