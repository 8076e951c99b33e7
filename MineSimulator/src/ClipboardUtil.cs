/*
 * Returns the title text of the window that currently has the clipboard open, found through two
 * user32 calls, or null where that lookup entry point does not exist.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MineSimulator
{
	public static class ClipboardUtil
	{
		[DllImport("user32.dll")]  
		static extern IntPtr GetOpenClipboardWindow();  
  
		[DllImport("user32.dll")]  
		static extern int GetWindowText(int hwnd, StringBuilder text, int count);  
  
		public static string GetOpenClipboardWindowText()  
		{ 
			IntPtr hWnd;
			try
			{
				hWnd = GetOpenClipboardWindow();
			}
			catch (EntryPointNotFoundException)
			{
				// Mono's user32 has no clipboard owner lookup: no window is named.
				return null;
			}
			// The buffer is one larger than the count passed to GetWindowText, which counts the
			// terminating null within its limit.
			StringBuilder str = new StringBuilder(501);
            GetWindowText(hWnd.ToInt32(), str, 500);
            return str.ToString();  
		}
	}
}
