// Stand-in for the TaskBarProgressBar library: Windows 7's progress on a taskbar button. The
// taskbar is the host, so this keeps what the program sets and shows nothing.
using System.Windows.Forms;

namespace TaskBarProgressBar
{
    public enum ProgressBarState
    {
        NORMAL,
        WARN,
        ERROR
    }

    public class Win7ProgressBar
    {
        public ContainerControl ContainerControl { get; set; }
        public int MarqueeAnimationSpeed { get; set; }
        public bool ShowInTaskbar { get; set; }
        public ProgressBarState State { get; set; }
        public int Value { get; set; }
    }
}
