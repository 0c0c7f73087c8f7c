/*
 * Declares the Win32 SendMessage import and the WM_COPYDATA payload that Connection fills in;
 * Messages values start at 1, so Error is 2, ScannerReady 3 and Stopping 4.
 */
using System;
using System.Runtime.InteropServices;

namespace ZalsaLin
{
    internal enum Messages { DataAvailable = 1, Error, ScannerReady, Stopping }

    internal class Win32
    {
        public static readonly uint WmCopydata = 0x004A;

        public struct CopyDataStruct
        {
            public int ID;
            public int Length;
            public string Data;
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr windowHandle, uint msg, IntPtr wParam,
                                                ref CopyDataStruct lParam);
    }
}
