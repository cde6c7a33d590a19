// Stand-in for the Nice Vibrations haptics package (a device's vibrator): records and prints each haptic, nothing vibrates.
using System;
using System.Collections.Generic;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { Selection, Success, Warning, Failure, LightImpact, MediumImpact, HeavyImpact, RigidImpact, SoftImpact, None }

    public static class MMVibrationManager
    {
        public static List<HapticTypes> played = new List<HapticTypes>();

        public static void Haptic(HapticTypes type)
        {
            played.Add(type);
            Console.WriteLine("[haptic] " + type);
        }
    }
}
