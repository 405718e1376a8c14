/*
 * Stand-in for Verisurf's GPS2VDI.dll, which is outside code that cannot be had here.
 * Built as libGPS2VDI.so next to BrivaBex.exe, where Mono finds it for [DllImport("GPS2VDI.dll")].
 * It does no Verisurf work: each point it is given is appended as one line
 *   point type, X, Y, Z, Rx, Ry, Rz, name
 * to the log file named by the GPS2VDI_LOG environment variable, or gps2vdi.log in the
 * working directory.
 */
#include <stdio.h>
#include <stdlib.h>

static const char *log_path(void)
{
    const char *path = getenv("GPS2VDI_LOG");
    return (path != NULL && path[0] != '\0') ? path : "gps2vdi.log";
}

int GPS2VDIInitBuffers(void)
{
    FILE *f = fopen(log_path(), "a");
    if (f == NULL)
        return -1;
    fprintf(f, "init\n");
    fclose(f);
    return 0;
}

int GPS2VDIWriteGPSPoint(int PointType, const double *fPoints, const char *szName)
{
    FILE *f = fopen(log_path(), "a");
    if (f == NULL)
        return -1;
    fprintf(f, "%d,%.6f,%.6f,%.6f,%.6f,%.6f,%.6f,%s\n", PointType,
            fPoints[0], fPoints[1], fPoints[2], fPoints[3], fPoints[4], fPoints[5],
            szName != NULL ? szName : "");
    fclose(f);
    return 0;
}
