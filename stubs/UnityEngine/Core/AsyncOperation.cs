// Stand-in for UnityEngine.AsyncOperation (the Unity engine is not available here).
using System;

namespace UnityEngine
{
    /// <summary>
    /// A background operation; the stand-in's scene loads complete at once, so it is done when
    /// returned (progress 1). A handler added to completed after that is called at once, as Unity does.
    /// allowSceneActivation is kept but changes nothing.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        Action<AsyncOperation> completedHandlers;

        public bool isDone { get; private set; }

        public float progress => isDone ? 1f : 0f;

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
            Action<AsyncOperation> handlers = completedHandlers;
            completedHandlers = null;
            handlers?.Invoke(this);
        }
    }
}
