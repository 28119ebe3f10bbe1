// Stand-in for Rewired's InputMapper (the Rewired input system is not available here; a test presses the element to bind).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    /// <summary>
    /// Binds an action to the next element pressed on a controller. Start listens with a Context;
    /// PressElement is that press (called by a test or the host). The binding goes into the
    /// context's ControllerMap, replacing actionElementMapToReplace when it is given. If the
    /// element is already bound there, ConflictFoundEvent asks: Replace drops the old bindings
    /// of the element and binds, Cancel stops; with no handler it cancels. A mapping ends with
    /// InputMappedEvent then StoppedEvent; a cancel, Stop or the timeout with StoppedEvent only.
    /// </summary>
    public sealed class InputMapper
    {
        static InputMapper()
        {
            Engine.FrameStarting += Tick;
            Engine.Resetting += () =>
            {
                foreach (InputMapper mapper in listening)
                {
                    mapper.context = null;
                }
                listening.Clear();
            };
        }

        private static readonly List<InputMapper> listening = new List<InputMapper>();

        private Context context;
        private float listenedFor;

        public Options options { get; } = new Options();

        public event Action<ConflictFoundEventData> ConflictFoundEvent;
        public event Action<InputMappedEventData> InputMappedEvent;
        public event Action<StoppedEventData> StoppedEvent;

        /// <summary>Starts listening; false when the context has no map to bind in.</summary>
        public bool Start(Context mappingContext)
        {
            if (mappingContext == null || mappingContext.controllerMap == null)
            {
                return false;
            }
            context = mappingContext;
            listenedFor = 0f;
            if (!listening.Contains(this))
            {
                listening.Add(this);
            }
            return true;
        }

        public void Stop()
        {
            if (context != null)
            {
                End();
            }
        }

        /// <summary>
        /// Test/host input: the player presses this element while a mapper the game keeps to
        /// itself listens; every mapper listening takes the press. True when one bound it.
        /// </summary>
        public static bool PressElementWhileListening(string elementIdentifierName, KeyCode keyCode = KeyCode.None)
        {
            bool bound = false;
            foreach (InputMapper mapper in listening.ToArray())
            {
                bound |= mapper.PressElement(elementIdentifierName, keyCode);
            }
            return bound;
        }

        /// <summary>
        /// Test/host input: the player presses this element (a button name, or a key with its
        /// KeyCode on a keyboard map) while the mapper listens. True when it was bound now.
        /// </summary>
        public bool PressElement(string elementIdentifierName, KeyCode keyCode = KeyCode.None)
        {
            Context pressedFor = context;
            if (pressedFor == null)
            {
                return false;
            }
            ControllerMap map = pressedFor.controllerMap;
            List<ActionElementMap> conflicts = new List<ActionElementMap>();
            foreach (ActionElementMap elementMap in map.elementMaps)
            {
                if (elementMap != pressedFor.actionElementMapToReplace
                    && elementMap.elementIdentifierName == elementIdentifierName
                    && elementMap.keyCode == keyCode)
                {
                    conflicts.Add(elementMap);
                }
            }
            if (conflicts.Count == 0)
            {
                Bind(pressedFor, elementIdentifierName, keyCode);
                return true;
            }
            if (ConflictFoundEvent == null)
            {
                End();
                return false;
            }
            bool bound = false;
            ConflictFoundEvent(new ConflictFoundEventData(response =>
            {
                if (context != pressedFor)
                {
                    return; // already answered, stopped or started again
                }
                if (response == ConflictResponse.Replace)
                {
                    foreach (ActionElementMap conflict in conflicts)
                    {
                        map.elementMaps.Remove(conflict);
                    }
                    Bind(pressedFor, elementIdentifierName, keyCode);
                    bound = true;
                }
                else
                {
                    End();
                }
            }));
            return bound;
        }

        private void Bind(Context mappingContext, string elementIdentifierName, KeyCode keyCode)
        {
            ControllerMap map = mappingContext.controllerMap;
            int elementIndex = map.ElementIndex(elementIdentifierName);
            ActionElementMap replaced = mappingContext.actionElementMapToReplace;
            if (replaced != null && map.elementMaps.Contains(replaced))
            {
                replaced.actionId = mappingContext.actionId;
                replaced.elementIdentifierName = elementIdentifierName;
                replaced.elementIndex = elementIndex;
                replaced.keyCode = keyCode;
                replaced.axisContribution = Pole.Positive;
            }
            else
            {
                map.elementMaps.Add(new ActionElementMap(mappingContext.actionId, elementIdentifierName, elementIndex, keyCode, Pole.Positive));
            }
            context = null;
            listening.Remove(this);
            InputMappedEvent?.Invoke(new InputMappedEventData());
            StoppedEvent?.Invoke(new StoppedEventData());
        }

        private void End()
        {
            context = null;
            listening.Remove(this);
            StoppedEvent?.Invoke(new StoppedEventData());
        }

        private static void Tick()
        {
            foreach (InputMapper mapper in listening.ToArray())
            {
                mapper.listenedFor += Time.unscaledDeltaTime;
                if (mapper.options.timeout > 0f && mapper.listenedFor >= mapper.options.timeout)
                {
                    mapper.End();
                }
            }
        }

        /// <summary>How the mapper listens; timeout is in seconds of real time, 0 for none.</summary>
        public sealed class Options
        {
            public bool ignoreMouseXAxis;
            public bool ignoreMouseYAxis;
            public float timeout;
        }

        /// <summary>What to bind: the action, the map to bind in, and the binding to replace if any.</summary>
        public sealed class Context
        {
            public int actionId;
            public ControllerMap controllerMap;
            public AxisRange actionRange;
            public ActionElementMap actionElementMapToReplace;
        }

        public enum ConflictResponse
        {
            Cancel,
            Replace,
        }

        /// <summary>The question put by ConflictFoundEvent; answer it through responseCallback.</summary>
        public sealed class ConflictFoundEventData
        {
            internal ConflictFoundEventData(Action<ConflictResponse> responseCallback)
            {
                this.responseCallback = responseCallback;
            }

            public Action<ConflictResponse> responseCallback { get; }

            /// <summary>No binding is protected here.</summary>
            public bool isProtected
            {
                get { return false; }
            }
        }

        public sealed class InputMappedEventData
        {
            internal InputMappedEventData()
            {
            }
        }

        public sealed class StoppedEventData
        {
            internal StoppedEventData()
            {
            }
        }
    }
}
