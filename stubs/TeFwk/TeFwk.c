/* Stand-in for TestStand's native TeFwk.dll, which these machines lack: the two functions UpdateLaaFlag calls,
   working on the Characteristics field of a PE image's file header, on disk. */
#include <stdint.h>
#include <stdio.h>
#include <string.h>

#define LARGE_ADDRESS_AWARE 0x20

/* Reads the Characteristics field of filePath and, when update is set, writes it back with the flag set or cleared.
   Returns 0, or -1 when the file can't be opened, read or written, or is no PE image. */
static int AccessCharacteristics(const char *filePath, int update, int enableLaaFlag, uint32_t *characteristicsFlag)
{
    unsigned char header[64], field[4];
    long offset;
    int result = -1;
    FILE *file = fopen(filePath, update ? "r+b" : "rb");
    if (file == NULL)
        return -1;
    if (fread(header, 1, sizeof header, file) == sizeof header && header[0] == 'M' && header[1] == 'Z')
    {
        /* e_lfanew at 0x3C: where the "PE\0\0" signature stands; the file header follows it. */
        offset = header[0x3C] | header[0x3D] << 8 | header[0x3E] << 16 | (long)header[0x3F] << 24;
        if (fseek(file, offset, SEEK_SET) == 0 && fread(field, 1, 4, file) == 4 && memcmp(field, "PE\0\0", 4) == 0
            && fseek(file, offset + 22, SEEK_SET) == 0 && fread(field, 1, 2, file) == 2)
        {
            *characteristicsFlag = field[0] | field[1] << 8;
            result = 0;
            if (update)
            {
                if (enableLaaFlag)
                    *characteristicsFlag |= LARGE_ADDRESS_AWARE;
                else
                    *characteristicsFlag &= ~LARGE_ADDRESS_AWARE;
                field[0] = *characteristicsFlag & 0xFF;
                field[1] = *characteristicsFlag >> 8 & 0xFF;
                if (fseek(file, offset + 22, SEEK_SET) != 0 || fwrite(field, 1, 2, file) != 2)
                    result = -1;
            }
        }
    }
    if (fclose(file) != 0)
        result = -1;
    return result;
}

int GetCharacteristicsFlag(const char *filePath, uint32_t *characteristicsFlag)
{
    return AccessCharacteristics(filePath, 0, 0, characteristicsFlag);
}

int UpdateLaaFlag(const char *filePath, int enableLaaFlag)
{
    uint32_t characteristicsFlag;
    return AccessCharacteristics(filePath, 1, enableLaaFlag, &characteristicsFlag);
}
