// Stand-in for Rewired's ReInput (the Rewired input system is not available here; the host and tests press actions by name).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    /// <summary>
    /// Entry point to the players, the actions and the controllers. Players are made on first
    /// request and read the actions pressed on them (see Player.Press). Button and axis states
    /// are latched at the start of each engine frame; everything is cleared on engine reset.
    /// </summary>
    public static class ReInput
    {
        static ReInput()
        {
            Engine.FrameStarting += Latch;
            Engine.Resetting += Clear;
        }

        private static readonly PlayerHelper playerHelper = new PlayerHelper();
        private static readonly MappingHelper mappingHelper = new MappingHelper();
        private static readonly ControllerHelper controllerHelper = new ControllerHelper();

        public static PlayerHelper players
        {
            get { return playerHelper; }
        }

        public static MappingHelper mapping
        {
            get { return mappingHelper; }
        }

        public static ControllerHelper controllers
        {
            get { return controllerHelper; }
        }

        public static bool isReady
        {
            get { return true; }
        }

        // No controller is ever plugged in or pulled out here, so these are never raised (reset
        // only drops their handlers).
#pragma warning disable CS0067, CS0414
        public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
        public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;
#pragma warning restore CS0067, CS0414

        private static void Latch()
        {
            foreach (Player player in playerHelper.all.Values)
            {
                player.Latch();
            }
        }

        private static void Clear()
        {
            foreach (Player player in playerHelper.all.Values)
            {
                player.Clear();
            }
            mappingHelper.Clear();
            controllerHelper.lastActiveControllerType = ControllerType.Joystick;
            ActionElementMap.ResetIds();
            ControllerConnectedEvent = null;
            ControllerDisconnectedEvent = null;
        }

        public sealed class PlayerHelper
        {
            internal PlayerHelper()
            {
            }

            internal readonly SortedDictionary<int, Player> all = new SortedDictionary<int, Player>();

            /// <summary>The player with this id, made on first request; null for a negative id.</summary>
            public Player GetPlayer(int playerId)
            {
                if (playerId < 0)
                {
                    return null;
                }
                if (!all.TryGetValue(playerId, out Player player))
                {
                    player = new Player(playerId);
                    all.Add(playerId, player);
                }
                return player;
            }
        }

        /// <summary>
        /// The actions: one list built from the action names seen (pressed, read or moved), in the
        /// order first seen; an action's id is its index in that list.
        /// </summary>
        public sealed class MappingHelper
        {
            internal MappingHelper()
            {
            }

            private readonly List<InputAction> actions = new List<InputAction>();
            private readonly Dictionary<string, InputAction> byName = new Dictionary<string, InputAction>();

            /// <summary>The action with this id, or null when no action has it.</summary>
            public InputAction GetAction(int actionId)
            {
                if (actionId < 0 || actionId >= actions.Count)
                {
                    return null;
                }
                return actions[actionId];
            }

            internal InputAction Find(string actionName)
            {
                if (actionName == null)
                {
                    return null;
                }
                byName.TryGetValue(actionName, out InputAction action);
                return action;
            }

            internal InputAction Register(string actionName)
            {
                if (!byName.TryGetValue(actionName, out InputAction action))
                {
                    action = new InputAction(actions.Count, actionName);
                    actions.Add(action);
                    byName.Add(actionName, action);
                }
                return action;
            }

            internal void Clear()
            {
                actions.Clear();
                byName.Clear();
            }
        }

        public sealed class ControllerHelper
        {
            internal ControllerHelper()
            {
            }

            internal ControllerType lastActiveControllerType = ControllerType.Joystick;

            /// <summary>
            /// The kind of controller the last input came from (see Player.Press and SetAxis);
            /// a joystick before any, the game's own default for its button prompts.
            /// </summary>
            public ControllerType GetLastActiveControllerType()
            {
                return lastActiveControllerType;
            }
        }
    }
}
