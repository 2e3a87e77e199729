using System.Drawing;
using System.Windows.Forms;

namespace MyQuickStart.Class
{
    /// <summary>
    /// Where the taskbar is, from the difference between the screen and its working area, and
    /// where a start menu of a given size opens beside it.
    /// </summary>
    public class TaskbarLocationAndSize
    {
        public enum TaskBarPosition
        {
            Left,
            Top,
            Right,
            Bottom
        }

        public TaskBarPosition TskbrPos;

        public TaskbarLocationAndSize()
        {
            TskbrPos = GetPosition();
        }

        private static TaskBarPosition GetPosition()
        {
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            Rectangle bounds = Screen.PrimaryScreen.Bounds;
            if (area.Width != bounds.Width)
            {
                return area.X != bounds.X ? TaskBarPosition.Left : TaskBarPosition.Right;
            }
            return area.Y != bounds.Y ? TaskBarPosition.Top : TaskBarPosition.Bottom;
        }

        /// <summary>
        /// The taskbar's size: the whole screen across, and the part the working area leaves out.
        /// </summary>
        public static Size getCurTaskbarSize()
        {
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            Rectangle bounds = Screen.PrimaryScreen.Bounds;
            TaskBarPosition position = GetPosition();
            if (position == TaskBarPosition.Left || position == TaskBarPosition.Right)
            {
                return new Size(bounds.Width - area.Width, bounds.Height);
            }
            return new Size(bounds.Width, bounds.Height - area.Height);
        }

        /// <summary>
        /// The top-left corner of a start menu of this size: in the working area's corner next to
        /// the start button, which is the left or top end of the taskbar.
        /// </summary>
        public static Point getStartMenuLocation(Size size)
        {
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            switch (GetPosition())
            {
                case TaskBarPosition.Top:
                case TaskBarPosition.Left:
                    return new Point(area.Left, area.Top);
                case TaskBarPosition.Right:
                    return new Point(area.Right - size.Width, area.Top);
                default:
                    return new Point(area.Left, area.Bottom - size.Height);
            }
        }
    }
}
