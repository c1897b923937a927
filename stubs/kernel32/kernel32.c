/*
 * Stand-in for the two kernel32 calls that src/Diagnostics/External.cs declares, for systems
 * without kernel32: CreateFile opens the mailslot \\.\mailslot\NAME as the file NAME in the
 * folder that MAILSLOT_DIR names (else the temp folder) for appending, and WriteFile appends each
 * message to it. That file plays the debug receiver.
 */
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

static const char MailslotPrefix[] = "\\\\.\\mailslot\\";

intptr_t CreateFile(const char *fileName, uint32_t desiredAccess, uint32_t shareMode,
                    uint32_t securityAttributes, uint32_t creationDisposition,
                    uint32_t flagsAndAttributes, intptr_t templateFile)
{
    size_t prefixLength = strlen(MailslotPrefix);
    if (fileName == NULL || strncmp(fileName, MailslotPrefix, prefixLength) != 0)
        return -1;

    const char *folder = getenv("MAILSLOT_DIR");
    if (folder == NULL || *folder == '\0')
        folder = getenv("TMPDIR");
    if (folder == NULL || *folder == '\0')
        folder = "/tmp";

    char path[4096];
    if (snprintf(path, sizeof path, "%s/%s", folder, fileName + prefixLength) >= (int)sizeof path)
        return -1;
    int fd = open(path, O_WRONLY | O_APPEND | O_CREAT, 0644);
    return fd < 0 ? -1 : fd;
}

/* One write call, so each message lands in the file as one record. */
int32_t WriteFile(intptr_t file, const void *buffer, uint32_t numberOfBytesToWrite,
                  uint32_t *numberOfBytesWritten, void *overlapped)
{
    ssize_t written = write((int)file, buffer, numberOfBytesToWrite);
    if (written < 0)
        return 0;
    *numberOfBytesWritten = (uint32_t)written;
    return written == (ssize_t)numberOfBytesToWrite;
}
