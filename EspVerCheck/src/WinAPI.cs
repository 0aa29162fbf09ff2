/*
 * Declares user32's PostMessage, which queues a message for a window without waiting for it to be
 * handled.
 */
using System;
using System.Runtime.InteropServices;

namespace WinAPI
{
	/// <summary>
	/// Windows API
	/// </summary>
	public static class API
	{
		[DllImport("user32.dll")]
		public static extern bool PostMessage(HandleRef hWnd, int Msg, IntPtr wParam, IntPtr lParam);
	}
}
