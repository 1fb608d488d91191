/* Stand-in for Windows' kernel32.dll, which Linux does not have: libkernel32.so exports GlobalMemoryStatus,
 * which /admin/info.aspx (Pre_Info) P/Invokes, and fills its MEMORYSTATUS (8 uints) from /proc/meminfo and
 * /proc/self/status. As on Windows, a figure past 4 GB reads 0xFFFFFFFF. */
#include <stdio.h>
#include <string.h>

typedef struct {
    unsigned int dwLength, dwMemoryLoad, dwTotalPhys, dwAvailPhys,
        dwTotalPageFile, dwAvailPageFile, dwTotalVirtual, dwAvailVirtual;
} MEMORYSTATUS;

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

static unsigned int bytes(unsigned long long kb)
{
    return kb * 1024 > 0xFFFFFFFFULL ? 0xFFFFFFFFU : (unsigned int)(kb * 1024);
}

void GlobalMemoryStatus(MEMORYSTATUS *m)
{
    unsigned long long total = proc_kb("/proc/meminfo", "MemTotal"), avail = proc_kb("/proc/meminfo", "MemAvailable");
    unsigned long long swap = proc_kb("/proc/meminfo", "SwapTotal"), swapFree = proc_kb("/proc/meminfo", "SwapFree");
    unsigned long long space = 1ULL << 37; /* a 64-bit process's user address space (128 TB), in kB */
    m->dwLength = sizeof(MEMORYSTATUS);
    m->dwMemoryLoad = total ? (unsigned int)((total - avail) * 100 / total) : 0;
    m->dwTotalPhys = bytes(total);
    m->dwAvailPhys = bytes(avail);
    m->dwTotalPageFile = bytes(total + swap);
    m->dwAvailPageFile = bytes(avail + swapFree);
    m->dwTotalVirtual = bytes(space);
    m->dwAvailVirtual = bytes(space - proc_kb("/proc/self/status", "VmSize"));
}
