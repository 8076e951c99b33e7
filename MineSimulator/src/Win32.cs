/*
 * Mirrors the Win32 SCROLLINFO structure and the scroll message, request and mask constants for
 * platform interop calls.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MineSimulator 
{
    /// <summary>
    /// Sequential layout keeps the fields in declared order so the struct matches native
    /// SCROLLINFO; cbSize must hold the struct size before the struct is passed.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ScrollInfoStruct
    {
        public int cbSize;
        public int fMask;
        public int nMin;
        public int nMax;
        public int nPage;
        public int nPos;
        public int nTrackPos;
    }

    public class Win32
    {
        public static int WM_HSCROLL = 0x0114;
        public static int WM_VSCROLL = 0x0115;

        public static int SB_LINELEFT = 0;
        public static int SB_LINERIGHT = 1;
        public static int SB_PAGELEFT = 2;
        public static int SB_PAGERIGHT = 3;
        public static int SB_THUMBPOSITION = 4;
        public static int SB_THUMBTRACK = 5;
        public static int SB_LEFT = 6;
        public static int SB_RIGHT = 7;
        public static int SB_ENDSCROLL = 8;
        
        public static int SIF_TRACKPOS = 0x0010;
        public static int SIF_RANGE = 0x0001;
        public static int SIF_POS = 0x0004;
        public static int SIF_PAGE = 0x0002;
        /// <summary>
        /// Combines the range, page, position and track position flags: 0x1|0x2|0x4|0x10 gives
        /// 0x17.
        /// </summary>
        public static int SIF_ALL = (SIF_RANGE | SIF_PAGE | SIF_POS | SIF_TRACKPOS);
    }
}
