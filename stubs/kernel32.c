/*
 * Stand-in for the Windows API under Mono: kernel32's ProcessIdToSessionId, which
 * OSSessionDetection calls through DllImport. Built as libkernel32.so by Win32Stubs.targets.
 * It answers with the Linux session id of the process.
 */
#include <sys/types.h>
#include <unistd.h>

/* Writes the session id of the process; returns 0 when there is no such process. */
int ProcessIdToSessionId(int processId, int *sessionId)
{
    pid_t sid = getsid(processId);
    if (sid < 0)
        return 0;
    *sessionId = sid;
    return 1;
}
