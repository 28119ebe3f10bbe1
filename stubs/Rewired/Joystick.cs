// Stand-in for Rewired's Joystick (the Rewired input system is not available here; nothing rumbles).
using System.Collections.Generic;

namespace Rewired
{
    /// <summary>A gamepad; it supports vibration and records each SetVibration it is given.</summary>
    public sealed class Joystick : Controller
    {
        internal Joystick(int id) : base(ControllerType.Joystick, id)
        {
        }

        private readonly List<(float leftMotorLevel, float rightMotorLevel, float leftMotorDuration, float rightMotorDuration)> told =
            new List<(float, float, float, float)>();

        public bool supportsVibration
        {
            get { return true; }
        }

        public void SetVibration(float leftMotorLevel, float rightMotorLevel, float leftMotorDuration, float rightMotorDuration)
        {
            told.Add((leftMotorLevel, rightMotorLevel, leftMotorDuration, rightMotorDuration));
        }

        /// <summary>Each SetVibration since the last engine reset, in order (for tests).</summary>
        public IReadOnlyList<(float leftMotorLevel, float rightMotorLevel, float leftMotorDuration, float rightMotorDuration)> vibrations
        {
            get { return told; }
        }

        internal void Clear()
        {
            told.Clear();
        }
    }
}
