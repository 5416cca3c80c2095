/*
 * Counts live references to an object and calls one callback when the count goes from zero to one
 * and another when it drops back to zero or below. Each Reference adds one when it is created and
 * removes one when it is disposed, which suits a using block.
 */
using System;

namespace com.selraren.callIndicator
{
    /// <summary>
    /// The self-referencing constraint lets "this as T" hand the derived object itself to the
    /// callbacks.
    /// </summary>
    public class ReferenceCountedObject<T> where T : ReferenceCountedObject<T>
    {
        public delegate void OnFirstReferenceAddedDelegate(T obj);
        public delegate void OnLastReferenceRemovedDelegate(T obj);

        public class Reference : IDisposable
        {
            public Reference(T obj)
            {
                Object = obj;
                Object.incrementReferenceCount();
            }

            /// <summary>
            /// Each Dispose call decrements the count, so disposing one Reference twice counts as
            /// two releases.
            /// </summary>
            public void Dispose()
            {
                Object.decrementReferenceCount();
            }

            public T Object { get; private set; }
        }

        private int refCount = 0;
        private OnFirstReferenceAddedDelegate onFirstReferenceAdded;
        private OnLastReferenceRemovedDelegate onLastReferenceRemoved;

        public ReferenceCountedObject(OnFirstReferenceAddedDelegate onFirstReferenceAdded, OnLastReferenceRemovedDelegate onLastReferenceRemoved)
        {
            this.onFirstReferenceAdded = onFirstReferenceAdded;
            this.onLastReferenceRemoved = onLastReferenceRemoved;
        }

        public Reference getReference()
        {
            return new Reference(this as T);
        }

        private void incrementReferenceCount()
        {
            // Callbacks run while the lock on this object is held, so they are serialized with all
            // other count changes on the same object.
            lock (this)
            {
                refCount += 1;
                if (refCount == 1 && onFirstReferenceAdded != null)
                {
                    onFirstReferenceAdded(this as T);
                }
            }
        }

        private void decrementReferenceCount()
        {
            lock (this)
            {
                refCount -= 1;
                if (refCount <= 0 && onLastReferenceRemoved != null)
                {
                    onLastReferenceRemoved(this as T);
                }
            }
        }
    }
}
