/* Stand-in for the four kernel32 calls that DelphiDLL.Load makes, on the Linux dynamic loader.
   CrossTalkRight.dll.config maps kernel32.dll to this library under Mono. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <unistd.h>
#include <sys/syscall.h>

void *LoadLibrary(const char *path) { return dlopen(path, RTLD_NOW); }

void *GetProcAddress(void *module, const char *name) { return dlsym(module, name); }

int FreeLibrary(void *module) { return dlclose(module) == 0; }

unsigned int GetCurrentThreadId(void) { return (unsigned int)syscall(SYS_gettid); }
