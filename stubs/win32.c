/* Stand-in for the two Windows calls Main makes (kernel32 GetConsoleWindow, user32 ShowWindow).
   Preloaded into Mono (LD_PRELOAD); its soname libuser32.so also answers the user32.dll import. */
void *GetConsoleWindow(void) { return 0; }
int ShowWindow(void *hWnd, int nCmdShow) { return 0; }
