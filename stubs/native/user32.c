/*
 * 代替部品（スタブ）：user32.dll の PostMessage の代わりです（libuser32.so としてビルドし、EspVerCheck.exe の横に置きます）。
 * WM_QUIT を待つ本体プログラムの代わりに、受け取ったウィンドウハンドルとメッセージ番号を標準出力に書き、成功を返します。
 */
#include <stdio.h>
#include <stdint.h>

int PostMessage(intptr_t hwnd, int msg, intptr_t wparam, intptr_t lparam)
{
	printf("PostMessage hWnd=%ld Msg=0x%04X wParam=%ld lParam=%ld\n", (long)hwnd, msg, (long)wparam, (long)lparam);
	fflush(stdout);
	return 1;
}
