// Stand-in for UnityEngine.AsyncOperation (the Unity engine is not available here).
using System;

namespace UnityEngine
{
    /// <summary>
    /// A background operation. A scene load reaches progress 0.9 on the next frame and stops there
    /// while allowSceneActivation is false; when allowed it is done (progress 1) and raises
    /// completed. A handler added to completed after that is called at once, as Unity does.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        Action<AsyncOperation> completedHandlers;

        public bool isDone { get; private set; }

        public float progress { get; internal set; }

        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone) value?.Invoke(this);
                else completedHandlers += value;
            }
            remove => completedHandlers -= value;
        }

        /// <summary>Marks it done and calls the completed handlers.</summary>
        internal void Complete()
        {
            if (isDone) return;
            isDone = true;
            progress = 1f;
            Action<AsyncOperation> handlers = completedHandlers;
            completedHandlers = null;
            handlers?.Invoke(this);
        }
    }
}
