// Stand-in for the MouseKeyHook package (the system-wide input hook, a device), off Windows only.
// A message filter on the program's message loop sees the input of the program's own windows: a
// button-down becomes MouseDownExt and WM_CHAR becomes KeyPress; a key left Handled is swallowed.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Gma.System.MouseKeyHook
{
    public interface IKeyboardMouseEvents : IDisposable
    {
        event EventHandler<MouseEventExtArgs> MouseDownExt;
        event KeyPressEventHandler KeyPress;
    }

    public class MouseEventExtArgs : MouseEventArgs
    {
        public MouseEventExtArgs(MouseButtons button, Point location, bool isMouseButtonDown)
            : base(button, 1, location.X, location.Y, 0)
        {
            this.IsMouseButtonDown = isMouseButtonDown;
        }

        public bool IsMouseButtonDown { get; }

        public bool Clicked
        {
            get { return this.Clicks > 0; }
        }
    }

    public static class Hook
    {
        public static IKeyboardMouseEvents GlobalEvents()
        {
            return new MessageFilterEvents();
        }
    }

    class MessageFilterEvents : IKeyboardMouseEvents, IMessageFilter
    {
        private const int WM_CHAR = 0x0102;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_MBUTTONDOWN = 0x0207;

        public event EventHandler<MouseEventExtArgs> MouseDownExt;
        public event KeyPressEventHandler KeyPress;

        public MessageFilterEvents()
        {
            Application.AddMessageFilter(this);
        }

        public bool PreFilterMessage(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_LBUTTONDOWN:
                    return this.mouseDown(MouseButtons.Left);
                case WM_RBUTTONDOWN:
                    return this.mouseDown(MouseButtons.Right);
                case WM_MBUTTONDOWN:
                    return this.mouseDown(MouseButtons.Middle);
                case WM_CHAR:
                    var e = new KeyPressEventArgs((char)m.WParam.ToInt64());
                    this.KeyPress?.Invoke(this, e);
                    return e.Handled;
                default:
                    return false;
            }
        }

        private bool mouseDown(MouseButtons button)
        {
            this.MouseDownExt?.Invoke(this, new MouseEventExtArgs(button, Control.MousePosition, true));
            return false;
        }

        public void Dispose()
        {
            Application.RemoveMessageFilter(this);
        }
    }
}
