/*
 * Plays a Nice Vibrations haptic of the given type only while the saved vibration setting is on.
 * On devices at Android API level 24 or lower, it drops the light-impact and warning types.
 */
using MoreMountains.NiceVibrations;
using UnityEngine;

public class VibrationManager : MonoBehaviour
{

    public static void Vibrate(HapticTypes type)
    {
        if (SaveLoadManager.vibrationActive())
        {
            bool isOldAndroid = false;
            using (var ver = new AndroidJavaClass("android.os.Build$VERSION"))
            {
                if (ver.GetStatic<int>("SDK_INT") <= 24)
                {
                    isOldAndroid = true;
                }
            }

            if (isOldAndroid && (type == HapticTypes.LightImpact || type == HapticTypes.Warning))
            {
                return;
            }

            MMVibrationManager.Haptic(type);
        }
    }
};
