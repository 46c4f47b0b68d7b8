/*
 * Stand-in for the one winmm.dll call that TweakerIDE makes, for running under Mono on a machine
 * without Windows. Built as libwinmm.so into the program's folder, where Mono looks for
 * "winmm.dll". There is no CD door here to open or close: the call only reports success.
 */

/* MCIERROR mciSendStringA(LPCSTR, LPSTR, UINT, HWND): 0 means the command was carried out. */
int mciSendStringA(const char *lpstrCommand, char *lpstrReturnString, int uReturnLength, int hwndCallback)
{
    (void)lpstrCommand;
    (void)lpstrReturnString;
    (void)uReturnLength;
    (void)hwndCallback;
    return 0;
}
