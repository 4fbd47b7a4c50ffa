/*
 * Stand-in for the Windows API under Mono: user32's GetSystemMetrics, which
 * OSSessionDetection calls through DllImport. Built as libuser32.so by Win32Stubs.targets.
 * Only SM_REMOTESESSION is answered: non-zero when the process runs in an SSH login.
 */
#include <stdlib.h>

#define SM_REMOTESESSION 0x1000

int GetSystemMetrics(int index)
{
    return index == SM_REMOTESESSION && getenv("SSH_CONNECTION") != NULL;
}
