/* Stand-in for Windows' kernel32.dll, which Linux does not have: libkernel32.so exports GlobalMemoryStatusEx,
 * which /admin/info.aspx (Pre_Info) P/Invokes, and fills its MEMORYSTATUSEX (2 uints, then 7 64-bit figures)
 * from /proc/meminfo and /proc/self/status. */
#include <stdio.h>
#include <string.h>

typedef struct {
    unsigned int dwLength, dwMemoryLoad;
    unsigned long long ullTotalPhys, ullAvailPhys, ullTotalPageFile, ullAvailPageFile,
        ullTotalVirtual, ullAvailVirtual, ullAvailExtendedVirtual;
} MEMORYSTATUSEX;

/* the value in kB of the line "name: N kB" of a /proc file, 0 when missing */
static unsigned long long proc_kb(const char *file, const char *name)
{
    char line[256];
    unsigned long long kb = 0;
    size_t len = strlen(name);
    FILE *f = fopen(file, "r");
    if (!f) return 0;
    while (fgets(line, sizeof line, f))
        if (strncmp(line, name, len) == 0 && line[len] == ':') { sscanf(line + len + 1, "%llu", &kb); break; }
    fclose(f);
    return kb;
}

int GlobalMemoryStatusEx(MEMORYSTATUSEX *m)
{
    unsigned long long total = proc_kb("/proc/meminfo", "MemTotal"), avail = proc_kb("/proc/meminfo", "MemAvailable");
    unsigned long long swap = proc_kb("/proc/meminfo", "SwapTotal"), swapFree = proc_kb("/proc/meminfo", "SwapFree");
    unsigned long long space = 1ULL << 37; /* a 64-bit process's user address space (128 TB), in kB */
    m->dwMemoryLoad = total ? (unsigned int)((total - avail) * 100 / total) : 0;
    m->ullTotalPhys = total * 1024;
    m->ullAvailPhys = avail * 1024;
    m->ullTotalPageFile = (total + swap) * 1024;
    m->ullAvailPageFile = (avail + swapFree) * 1024;
    m->ullTotalVirtual = space * 1024;
    m->ullAvailVirtual = (space - proc_kb("/proc/self/status", "VmSize")) * 1024;
    m->ullAvailExtendedVirtual = 0;
    return 1;
}
