/*
 * Stand-in for the two user32.dll calls that TweakerIDE makes, for running under Mono on a
 * machine without Windows. Built as libuser32.so into the program's folder, where Mono looks for
 * "user32.dll". There is no caret to hide and no monitor to switch off here: both calls only
 * report success, as Windows does when it carries them out.
 */

/* BOOL HideCaret(HWND hWnd): nonzero means the caret was hidden. */
int HideCaret(void *hWnd)
{
    (void)hWnd;
    return 1;
}

/* LRESULT SendMessage(HWND, UINT, WPARAM, LPARAM): WM_SYSCOMMAND answers 0 when it was handled. */
int SendMessage(int hWnd, int Msg, int wParam, int lParam)
{
    (void)hWnd;
    (void)Msg;
    (void)wParam;
    (void)lParam;
    return 0;
}
