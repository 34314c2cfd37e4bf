/*
 * Declares user32 and kernel32 entry points for the toolbox. They cover installing and chaining
 * hooks, reading and writing window attributes, sending messages, walking related windows and
 * raising a window to the foreground. Hook handles are kept as int values.
 */
using System;
using System.Runtime.InteropServices;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// The Win32 functions the toolbox calls.
    /// </summary>
    internal static class Win32
    {
        /// <summary>
        /// The callback signature for SetWindowsHookEx; the caller must keep the delegate
        /// referenced while the hook is installed so the garbage collector does not collect it.
        /// </summary>
        public delegate int HookProc(int code, int wParam, IntPtr lParam);

        /// <summary>
        /// MSLLHOOKSTRUCT: the data of a low-level mouse hook.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MouseLLHook
        {
            /// <summary>
            /// Sequential layout keeps these fields in MSLLHOOKSTRUCT order: cursor X and Y, mouse
            /// data, flags, time, extra info.
            /// </summary>
            public int X;
            public int Y;
            public int MouseData;
            public int Flags;
            public int Time;
            public IntPtr ExtraInfo;
        }

        /// <summary>
        /// Returns the hook handle, or zero on failure; that handle is what UnhookWindowsHookEx and
        /// CallNextHookEx take.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hInstance, int threadId);

        [DllImport("user32.dll")]
        public static extern bool UnhookWindowsHookEx(int idHook);

        [DllImport("user32.dll")]
        public static extern int CallNextHookEx(int idHook, int nCode, int wParam, IntPtr lParam);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr GetModuleHandle(string lpModuleName);

        /// <summary>
        /// Reads a window attribute selected by nIndex as a 32-bit value; SetWindowLong writes one.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr DefWindowProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Maps the managed name GetNextWindow to user32's GetWindow; wCmd selects which related
        /// window is returned.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindow")]
        public static extern IntPtr GetNextWindow(IntPtr hWnd, int wCmd);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
    }
}
