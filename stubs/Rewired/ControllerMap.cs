// Stand-in for Rewired's ControllerMap (the Rewired input system is not available here; maps are held in memory).
using System.Collections.Generic;

namespace Rewired
{
    /// <summary>
    /// The bindings of one category and layout on one controller of a player. It starts empty;
    /// InputMapper adds, replaces and removes its bindings.
    /// </summary>
    public sealed class ControllerMap
    {
        internal ControllerMap(ControllerType controllerType, int controllerId, string categoryName, string layoutName)
        {
            this.controllerType = controllerType;
            this.controllerId = controllerId;
            this.categoryName = categoryName;
            this.layoutName = layoutName;
        }

        internal readonly ControllerType controllerType;
        internal readonly int controllerId;
        internal readonly string categoryName;
        internal readonly string layoutName;
        internal bool enabled = true;

        internal readonly List<ActionElementMap> elementMaps = new List<ActionElementMap>();
        private readonly List<string> elementNames = new List<string>();

        /// <summary>The binding with this id, or null.</summary>
        public ActionElementMap GetElementMap(int elementMapId)
        {
            foreach (ActionElementMap elementMap in elementMaps)
            {
                if (elementMap.id == elementMapId)
                {
                    return elementMap;
                }
            }
            return null;
        }

        /// <summary>The bindings of this action, in the order they were made.</summary>
        public IEnumerable<ActionElementMap> ElementMapsWithAction(int actionId)
        {
            List<ActionElementMap> found = new List<ActionElementMap>();
            foreach (ActionElementMap elementMap in elementMaps)
            {
                if (elementMap.actionId == actionId)
                {
                    found.Add(elementMap);
                }
            }
            return found;
        }

        /// <summary>An element's index on this controller: the order in which its name was first bound.</summary>
        internal int ElementIndex(string elementIdentifierName)
        {
            int index = elementNames.IndexOf(elementIdentifierName);
            if (index < 0)
            {
                index = elementNames.Count;
                elementNames.Add(elementIdentifierName);
            }
            return index;
        }
    }
}
