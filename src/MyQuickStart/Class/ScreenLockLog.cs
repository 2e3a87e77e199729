/*
 * Mutes the default multimedia playback device while the Windows session is locked and restores
 * sound on unlock, driven by SystemEvents.SessionSwitch. On unlock the device is unmuted only if
 * it was unmuted when the lock happened.
 */
using Microsoft.Win32;
using CoreAudioApi;

namespace MyQuickStart.Class
{
    //锁屏监控类
    public static class ScreenLockLog
    {
        private static MMDevice device;

        //开启锁屏监控
        public static void EnableScreenLockLog()
        {
            // Removing before adding means repeated Enable calls still leave exactly one
            // subscription.
            SystemEvents.SessionSwitch -= new SessionSwitchEventHandler(SystemEvents_SessionSwitch);
            SystemEvents.SessionSwitch += new SessionSwitchEventHandler(SystemEvents_SessionSwitch);
        }

        //关闭锁屏监控
        public static void DisableScreenLockLog ()
        {
            SystemEvents.SessionSwitch -= new SessionSwitchEventHandler(SystemEvents_SessionSwitch);
        }

        private static void SystemEvents_SessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            device = DevEnum.GetDefaultAudioEndpoint(EDataFlow.eRender, ERole.eMultimedia);

            if (e.Reason == SessionSwitchReason.SessionLock)
            {
                // Saving the pre-lock state here keeps unlock from unmuting sound that was already
                // muted before locking.
                Mute = device.AudioEndpointVolume.Mute;

                device.AudioEndpointVolume.Mute = true;
            }
            else if (e.Reason == SessionSwitchReason.SessionUnlock && (!Mute))
            {
                device.AudioEndpointVolume.Mute = false;
            }


        }

        private static MMDeviceEnumerator DevEnum = new MMDeviceEnumerator();

        private static bool Mute = false;
    }
}
