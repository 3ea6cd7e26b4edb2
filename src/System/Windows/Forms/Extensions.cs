/*
 * Adds a Restore extension that calls Win32 ShowWindow with SW_RESTORE to bring a minimized or
 * maximized form back to normal size.
 */
using System.Runtime.InteropServices;

namespace System.Windows.Forms
{
    public static class Extensions
    {
        private const uint SW_RESTORE = 9;

        [DllImport("user32.dll")]
        static extern int ShowWindow(IntPtr hWnd, uint nCmdShow);

        public static void Restore(this Form form)
        {
            ShowWindow(form.Handle, SW_RESTORE);
        }
    }
}
