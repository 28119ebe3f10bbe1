// Stand-in for Rewired's ActionElementMap (the Rewired input system is not available here).
using UnityEngine;

namespace Rewired
{
    /// <summary>
    /// One binding in a ControllerMap: an element of the controller (a named button or key) bound
    /// to an action. Ids count up from 0 and start again on engine reset. No binding here has
    /// modifier keys.
    /// </summary>
    public sealed class ActionElementMap
    {
        private static int nextId;

        internal ActionElementMap(int actionId, string elementIdentifierName, int elementIndex, KeyCode keyCode, Pole axisContribution)
        {
            id = nextId++;
            this.actionId = actionId;
            this.elementIdentifierName = elementIdentifierName;
            this.elementIndex = elementIndex;
            this.keyCode = keyCode;
            this.axisContribution = axisContribution;
        }

        internal static void ResetIds()
        {
            nextId = 0;
        }

        public int id { get; }

        public int actionId { get; internal set; }

        public string elementIdentifierName { get; internal set; }

        public int elementIndex { get; internal set; }

        /// <summary>The key, on a keyboard binding; KeyCode.None otherwise.</summary>
        public KeyCode keyCode { get; internal set; }

        public Pole axisContribution { get; internal set; }

        public ModifierKey modifierKey1
        {
            get { return ModifierKey.None; }
        }

        public ModifierKey modifierKey2
        {
            get { return ModifierKey.None; }
        }

        public ModifierKey modifierKey3
        {
            get { return ModifierKey.None; }
        }
    }
}
