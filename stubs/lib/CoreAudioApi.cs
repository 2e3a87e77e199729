// Stand-in for the CoreAudioApi wrapper of Windows' audio endpoints (outside code; the sound
// device is the host). One in-memory default device keeps its volume, mute and a peak value.
namespace CoreAudioApi
{
    public enum EDataFlow
    {
        eRender,
        eCapture,
        eAll
    }

    public enum ERole
    {
        eConsole,
        eMultimedia,
        eCommunications
    }

    public class MMDeviceEnumerator
    {
        private static readonly MMDevice DefaultDevice = new MMDevice();

        public MMDevice GetDefaultAudioEndpoint(EDataFlow dataFlow, ERole role)
        {
            return DefaultDevice;
        }
    }

    public class MMDevice
    {
        public AudioEndpointVolume AudioEndpointVolume { get; } = new AudioEndpointVolume();

        public AudioMeterInformation AudioMeterInformation { get; } = new AudioMeterInformation();
    }

    public class AudioEndpointVolume
    {
        private float _level = 0.5f;

        public bool Mute { get; set; }

        /// <summary>The volume, 0 to 1.</summary>
        public float MasterVolumeLevelScalar
        {
            get { return _level; }
            set { _level = value < 0 ? 0 : value > 1 ? 1 : value; }
        }

        /// <summary>One step is a fiftieth of the range, as on Windows.</summary>
        public void VolumeStepUp()
        {
            MasterVolumeLevelScalar += 0.02f;
        }

        public void VolumeStepDown()
        {
            MasterVolumeLevelScalar -= 0.02f;
        }
    }

    public class AudioMeterInformation
    {
        /// <summary>The peak of what is playing now, 0 to 1; a test may set it.</summary>
        public float MasterPeakValue { get; set; }
    }
}
