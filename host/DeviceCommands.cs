// The host's input-device commands: `joystick NAME X Y` holds the EasyTouch joystick of that name
// at X, Y (each -1..1) from the next frame on; `joystick NAME 0 0` lets it go.
using System.Globalization;
using System.IO;

namespace Host
{
    public static class DeviceCommands
    {
        /// <summary>Runs one typed device command; false when the verb is not a device command.</summary>
        public static bool Handle(string verb, string rest, TextWriter output)
        {
            if (verb != "joystick")
                return false;
            string[] parts = (rest ?? "").Split(new[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
            float x, y;
            if (parts.Length != 3
                || !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                || !float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
            {
                output.WriteLine("usage: joystick NAME X Y");
                return true;
            }
            ETCJoystick stick = ETCJoystick.Find(parts[0]);
            if (stick == null)
            {
                output.WriteLine("no joystick " + parts[0]);
                return true;
            }
            stick.SetInput(x, y);
            return true;
        }
    }
}
