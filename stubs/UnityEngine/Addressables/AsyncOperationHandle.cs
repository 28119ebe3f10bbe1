// Stand-in for UnityEngine.ResourceManagement.AsyncOperations' AsyncOperationHandle<TObject> and AsyncOperationStatus (the Unity engine is not available here).
using System;
using System.Collections;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus
    {
        None,
        Succeeded,
        Failed
    }

    /// <summary>
    /// A load that has already finished when it is returned (nothing loads in the background
    /// here). A Completed handler added to it is called at once. Yielding it in a coroutine
    /// ends at once too.
    /// </summary>
    public struct AsyncOperationHandle<TObject> : IEnumerator
    {
        sealed class Operation
        {
            public TObject result;
            public AsyncOperationStatus status;
            public bool released;
        }

        readonly Operation op;

        internal AsyncOperationHandle(TObject result, AsyncOperationStatus status)
        {
            op = new Operation { result = result, status = status };
        }

        /// <summary>False for a default handle and after Addressables.Release.</summary>
        public bool IsValid()
        {
            return op != null && !op.released;
        }

        public AsyncOperationStatus Status => op == null ? AsyncOperationStatus.None : op.status;

        public TObject Result => op == null ? default : op.result;

        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add
            {
                if (!IsValid())
                    throw new InvalidOperationException("Attempting to use an invalid operation handle");
                value?.Invoke(this);
            }
            remove { }
        }

        internal void Release()
        {
            if (op != null) op.released = true;
        }

        object IEnumerator.Current => null;

        bool IEnumerator.MoveNext()
        {
            return false;
        }

        void IEnumerator.Reset() { }
    }
}
