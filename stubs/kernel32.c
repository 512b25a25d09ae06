/*
 * Stand-in for Windows' kernel32.dll LoadLibrary, used off Windows only: QuietFan.exe.config maps
 * kernel32.dll to libkernel32.so for Mono. LoadLibrary("User32") gives the handle of libuser32.so.
 */
#include <ctype.h>
#include <dlfcn.h>
#include <stdio.h>

void *LoadLibrary(const char *name)
{
    char file[256];

    snprintf(file, sizeof(file), "lib%s.so", name);
    for (char *c = file; *c; c++)
    {
        *c = tolower((unsigned char)*c);
    }
    return dlopen(file, RTLD_LAZY);
}
