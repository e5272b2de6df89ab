/*
 * Stand-in for the gateway's board-side programs GbeOs.exe and Pex4IrqListen.exe, which are not
 * in this repository. It is built under both names and only waits until it is ended. It is
 * native so that Process.GetProcessesByName finds it by its own name under Mono.
 */
#include <unistd.h>

int main(void)
{
    for (;;)
    {
        pause();
    }
    return 0;
}
