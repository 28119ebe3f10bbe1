// Stand-in for Rewired's Player (the Rewired input system is not available here; the host and tests press actions by name).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Rewired
{
    /// <summary>
    /// One player's actions, read by name. The host and tests drive them with Press, Release, Tap
    /// and SetAxis; what they do shows from the next engine frame on, latched at its start:
    /// GetButton is true while the action is held, GetButtonDown in the first frame it is held,
    /// GetButtonUp in the first frame after it is let go. Buttons and axes are kept apart: a
    /// pressed action reads 0 on GetAxis, a moved axis is not a pressed button.
    /// </summary>
    public class Player
    {
        internal Player(int playerId)
        {
            controllers = new ControllerHelper(playerId);
        }

        private readonly Dictionary<int, ActionState> states = new Dictionary<int, ActionState>();

        public ControllerHelper controllers { get; }

        public bool GetButton(string actionName)
        {
            return State(actionName).current;
        }

        public bool GetButtonDown(string actionName)
        {
            ActionState state = State(actionName);
            return state.current && !state.previous;
        }

        public bool GetButtonUp(string actionName)
        {
            ActionState state = State(actionName);
            return !state.current && state.previous;
        }

        /// <summary>True when any action went down this frame.</summary>
        public bool GetAnyButtonDown()
        {
            foreach (ActionState state in states.Values)
            {
                if (state.current && !state.previous)
                {
                    return true;
                }
            }
            return false;
        }

        public float GetAxis(string actionName)
        {
            return AxisState(actionName).axis;
        }

        public float GetAxisRaw(string actionName)
        {
            return AxisState(actionName).axis;
        }

        /// <summary>
        /// Host/test input: holds the action down from the next frame until Release, given from
        /// the pad or, with ControllerType.Keyboard, from the keyboard.
        /// </summary>
        public void Press(string actionName, ControllerType controller = ControllerType.Joystick)
        {
            ReInput.controllers.lastActiveControllerType = controller;
            ActionState state = State(actionName);
            state.held = true;
            state.pressedSinceLatch = true;
        }

        /// <summary>
        /// Host/test input: lets the action go. A press not yet seen by a frame still shows for
        /// one frame.
        /// </summary>
        public void Release(string actionName)
        {
            State(actionName).held = false;
        }

        /// <summary>Host/test input: the action is down for the next frame only.</summary>
        public void Tap(string actionName, ControllerType controller = ControllerType.Joystick)
        {
            Press(actionName, controller);
            Release(actionName);
        }

        /// <summary>
        /// Host/test input: moves the axis action to value (clamped to -1..1) from the next frame;
        /// it stays there until set again. A move off 0 is input from the controller given.
        /// </summary>
        public void SetAxis(string actionName, float value, ControllerType controller = ControllerType.Joystick)
        {
            if (value != 0f)
            {
                ReInput.controllers.lastActiveControllerType = controller;
            }
            AxisState(actionName).axisSet = Math.Clamp(value, -1f, 1f);
        }

        internal void Latch()
        {
            foreach (ActionState state in states.Values)
            {
                state.previous = state.current;
                state.current = state.held || state.pressedSinceLatch;
                state.pressedSinceLatch = false;
                state.axis = state.axisSet;
            }
        }

        internal void Clear()
        {
            states.Clear();
            controllers.Clear();
        }

        private ActionState State(string actionName)
        {
            if (string.IsNullOrEmpty(actionName))
            {
                // No action has an empty name: it reads as never pressed and takes no input.
                return new ActionState();
            }
            InputAction action = ReInput.mapping.Register(actionName);
            if (!states.TryGetValue(action.id, out ActionState state))
            {
                state = new ActionState();
                states.Add(action.id, state);
            }
            return state;
        }

        private ActionState AxisState(string actionName)
        {
            if (string.IsNullOrEmpty(actionName))
            {
                return new ActionState();
            }
            ReInput.mapping.Register(actionName).type = InputActionType.Axis;
            return State(actionName);
        }

        private sealed class ActionState
        {
            public bool held;
            public bool pressedSinceLatch;
            public bool current;
            public bool previous;
            public float axisSet;
            public float axis;
        }

        /// <summary>
        /// The controllers this player holds: the keyboard and the mouse (id 0 each) and one
        /// joystick whose id is the player's id, with their maps.
        /// </summary>
        public sealed class ControllerHelper
        {
            internal ControllerHelper(int playerId)
            {
                keyboard = new Controller(ControllerType.Keyboard, 0);
                mouse = new Controller(ControllerType.Mouse, 0);
                joysticks = new List<Joystick> { new Joystick(playerId) };
                joysticksView = joysticks.AsReadOnly();
                maps = new MapHelper(this);
            }

            private readonly Controller keyboard;
            private readonly Controller mouse;
            private readonly List<Joystick> joysticks;
            private readonly ReadOnlyCollection<Joystick> joysticksView;

            public MapHelper maps { get; }

            /// <summary>Whether the keyboard is this player's; the game takes it away while a name is typed.</summary>
            public bool hasKeyboard { get; set; } = true;

            public IList<Joystick> Joysticks
            {
                get { return joysticksView; }
            }

            /// <summary>The controller of that type and id this player holds, or null.</summary>
            public Controller GetController(ControllerType controllerType, int controllerId)
            {
                switch (controllerType)
                {
                    case ControllerType.Keyboard:
                        return hasKeyboard && controllerId == keyboard.id ? keyboard : null;
                    case ControllerType.Mouse:
                        return controllerId == mouse.id ? mouse : null;
                    case ControllerType.Joystick:
                        foreach (Joystick joystick in joysticks)
                        {
                            if (joystick.id == controllerId)
                            {
                                return joystick;
                            }
                        }
                        return null;
                    default:
                        return null;
                }
            }

            internal void Clear()
            {
                hasKeyboard = true;
                foreach (Joystick joystick in joysticks)
                {
                    joystick.Clear();
                }
                maps.Clear();
            }

            /// <summary>
            /// The player's controller maps, held in memory. A map exists for each category and
            /// layout asked for (empty at first) on each controller the player holds; bindings
            /// are added to it through InputMapper.
            /// </summary>
            public sealed class MapHelper
            {
                internal MapHelper(ControllerHelper owner)
                {
                    this.owner = owner;
                }

                private readonly ControllerHelper owner;
                private readonly List<ControllerMap> held = new List<ControllerMap>();
                private readonly Dictionary<string, bool> categoryEnabled = new Dictionary<string, bool>();

                /// <summary>
                /// The bindings of the named action in this player's maps for controllers of that
                /// type (every element counts as a button here).
                /// </summary>
                public IEnumerable<ActionElementMap> ButtonMapsWithAction(ControllerType controllerType, string actionName, bool skipDisabledMaps)
                {
                    List<ActionElementMap> found = new List<ActionElementMap>();
                    InputAction action = ReInput.mapping.Find(actionName);
                    if (action == null)
                    {
                        return found;
                    }
                    foreach (ControllerMap map in held)
                    {
                        if (map.controllerType != controllerType || (skipDisabledMaps && !map.enabled))
                        {
                            continue;
                        }
                        found.AddRange(map.ElementMapsWithAction(action.id));
                    }
                    return found;
                }

                /// <summary>
                /// The map of that category and layout on the controller; null when the player
                /// does not hold the controller.
                /// </summary>
                public ControllerMap GetMap(ControllerType controllerType, int controllerId, string categoryName, string layoutName)
                {
                    if (owner.GetController(controllerType, controllerId) == null)
                    {
                        return null;
                    }
                    foreach (ControllerMap map in held)
                    {
                        if (map.controllerType == controllerType && map.controllerId == controllerId
                            && map.categoryName == categoryName && map.layoutName == layoutName)
                        {
                            return map;
                        }
                    }
                    ControllerMap created = new ControllerMap(controllerType, controllerId, categoryName, layoutName);
                    if (categoryName != null && categoryEnabled.TryGetValue(categoryName, out bool enabled))
                    {
                        created.enabled = enabled;
                    }
                    held.Add(created);
                    return created;
                }

                /// <summary>Turns every map of the category on or off, including maps made later.</summary>
                public void SetMapsEnabled(bool state, string categoryName)
                {
                    categoryEnabled[categoryName] = state;
                    foreach (ControllerMap map in held)
                    {
                        if (map.categoryName == categoryName)
                        {
                            map.enabled = state;
                        }
                    }
                }

                internal void Clear()
                {
                    held.Clear();
                    categoryEnabled.Clear();
                }
            }
        }
    }
}
