using System;
using System.Globalization;
using UnityEngine;

namespace Host
{
    /// <summary>`stick PATH X Y`: moves the ETCJoystick at PATH to (X, Y), 0 0 releases it; then one frame runs.</summary>
    public static class StickCommand
    {
        public static void Register()
        {
            Commands.extra["stick"] = args =>
            {
                if (args.Length < 4) return "usage: stick PATH X Y";
                GameObject go = Commands.Find(args[1]);
                ETCJoystick stick = go == null ? null : go.GetComponent<ETCJoystick>();
                if (stick == null || !go.activeInHierarchy) return "no active joystick " + args[1];
                stick.Move(float.Parse(args[2], CultureInfo.InvariantCulture), float.Parse(args[3], CultureInfo.InvariantCulture));
                Engine.RunFrames(1);
                return null;
            };
        }
    }
}
