//----------------------------------------------
// Stand-in for PCBDll.dll, the native driver of the booth's card machine, and for the machine behind it.
// Not the maker's driver: it keeps one machine in memory and computes every answer from the calls.
// stubs/PCBDll.targets builds it with gcc as libPCBDll.dll.so beside the program that loads it.
// Return 0 is success, anything else failure. Status: 0 ERROR, 1 OK, 2 NULL (no card),
// 3 Lock (IC position), 4 Escrow (card out), 5 Rear (ready position), 6 CD.
// WaitTime and the serial settings are taken and not used.
//----------------------------------------------
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

static int port;                // the open serial port, 0 when none
static int pos;                 // the card's position (Status 3 to 6), 0 when no card is in
static char buf[4][256];        // track buffers 1 to 3
static char prt[4096];          // print buffer, one line a text
static struct
{
    char track[5][256];         // tracks 1 to 4
    char face[4096];
    char block[16][4][33];      // MIFARE: 16 sectors of 4 blocks
    char key[16][64];
} card;

static int Fail(int *Status, int s)
{
    if (Status)
    {
        *Status = s;
    }
    return 1;
}

// 0 when the port is open and, where one is needed, a card is in
static int Ready(int needCard, int *Status)
{
    if (!port)
    {
        return Fail(Status, 0);
    }
    return needCard && !pos ? Fail(Status, 2) : 0;
}

static int Done(int *Status)
{
    *Status = 1;
    return 0;
}

static int Move(int to, int *Status)
{
    if (Ready(1, Status))
    {
        return 1;
    }
    *Status = pos = to;
    return 0;
}

static void Erase(void)
{
    memset(card.track, 0, sizeof card.track);
    card.face[0] = 0;
}

static void Print(void)
{
    fputs(prt, stderr);
    strcpy(card.face, prt);
    prt[0] = 0;
}

// copies s without spaces and '/'
static void Clean(char *d, const char *s)
{
    int n = 0;
    for (; *s && n < 63; s++)
    {
        if (*s != ' ' && *s != '/')
        {
            d[n++] = *s;
        }
    }
    d[n] = 0;
}

// the block that pParameter names (address digits ccccbtt, '/', key) when the key is its sector's, else NULL
static char *Block(const char *pParameter, int *Status)
{
    char a[64], k[64];
    const char *slash = strrchr(pParameter, '/');
    int n, s, t;
    if (Ready(1, Status))
    {
        return NULL;
    }
    snprintf(a, sizeof a, "%.*s", slash ? (int)(slash - pParameter) : 0, pParameter);
    Clean(a, a);
    Clean(k, slash ? slash + 1 : "");
    n = strlen(a);
    t = n < 3 ? -1 : atoi(a + n - 2);
    a[n < 3 ? 0 : n - 3] = 0;
    s = atoi(a);
    if ((unsigned)s > 15 || (unsigned)t > 3 || strcasecmp(k, card.key[s]))
    {
        Fail(Status, 0);
        return NULL;
    }
    *Status = 1;
    return card.block[s][t];
}

int SendCommand(const char *Command, int CmdLen, int WaitTime, char *Res)
{
    if (Ready(0, NULL))
    {
        return 1;
    }
    sprintf(Res, "%.*s", CmdLen, Command);
    return 0;
}

int OpenCom(int bComId, int bByteSize, int bStopBits, int bParity, int dwBaudRate)
{
    if (bComId < 1)
    {
        return 1;
    }
    port = bComId;
    return 0;
}

int CloseCom(int bComId)
{
    if (!port || bComId != port)
    {
        return 1;
    }
    port = 0;
    return 0;
}

int ReSet(int *Status, int WaitTime)
{
    int s;
    if (Ready(0, Status))
    {
        return 1;
    }
    memset(buf, 0, sizeof buf);
    prt[0] = 0;
    if (!pos)
    {
        memset(&card, 0, sizeof card);
        for (s = 0; s < 16; s++)
        {
            strcpy(card.key[s], "FFFFFFFFFF");
        }
        pos = 5;
    }
    return Done(Status);
}

int Read(unsigned char CodeNum, char *Res, int *Status, int WaitTime)
{
    if (Ready(1, Status))
    {
        return 1;
    }
    if (CodeNum < 1 || CodeNum > 4)
    {
        return Fail(Status, 0);
    }
    strcpy(Res, card.track[CodeNum]);
    return Done(Status);
}

int SettingTrackBuf(unsigned char CodeNum, const char *Data, int DataLen, int *Status, int WaitTime)
{
    if (Ready(0, Status))
    {
        return 1;
    }
    if (CodeNum < 1 || CodeNum > 3)
    {
        return Fail(Status, 0);
    }
    snprintf(buf[CodeNum], sizeof buf[CodeNum], "%.*s", DataLen, Data);
    return Done(Status);
}

int WriteTrack(unsigned char CodeNum, int TrackNum, int *Status, int WaitTime)
{
    if (Ready(1, Status))
    {
        return 1;
    }
    if (CodeNum < 1 || CodeNum > 3 || TrackNum < 1 || TrackNum > 4)
    {
        return Fail(Status, 0);
    }
    strcpy(card.track[TrackNum], buf[CodeNum]);
    return Done(Status);
}

int EraseDischarge(int DischargerMethod, int *Status, int WaitTime)
{
    if (Ready(1, Status))
    {
        return 1;
    }
    Erase();
    return Move(DischargerMethod ? 5 : 4, Status);
}

int SettingPrintChar(int Arrangement, int X, int Y, const char *Data, int *Status, int WaitTime)
{
    int n = strlen(prt);
    if (Ready(0, Status))
    {
        return 1;
    }
    snprintf(prt + n, sizeof prt - n, "%s, %d, %d, %s\n", Data, X, Y, Arrangement ? "down" : "across");
    return Done(Status);
}

int PrintDischarge(int DischargerMethod, int *Status, int WaitTime)
{
    if (Ready(1, Status))
    {
        return 1;
    }
    if (!prt[0])
    {
        return Fail(Status, 0);
    }
    Print();
    return Move(DischargerMethod ? 5 : 4, Status);
}

int ErasePrintDischarge310(int DischargerMethod, int ErasingMethod, int PrintMethod, int *Status, int WaitTime)
{
    int print = PrintMethod == 0 || PrintMethod == 2;
    if (Ready(1, Status))
    {
        return 1;
    }
    if (print && !prt[0])
    {
        return Fail(Status, 0);
    }
    Erase();
    if (PrintMethod == 3 || PrintMethod == 4)
    {
        pos = 0;
        *Status = 2;
        return 0;
    }
    if (print)
    {
        Print();
    }
    return Move(DischargerMethod ? 5 : 4, Status);
}

int DischargeCard(int DischargeMethod, int *Status, int WaitTime)
{
    return Move(DischargeMethod ? 5 : 4, Status);
}

int CardRearSide(int *Status, int WaitTime)
{
    return Move(5, Status);
}

int CardFrontSide(int *Status, int WaitTime)
{
    return Move(6, Status);
}

int CancelRemoval(int *Status, int WaitTime)
{
    return Move(6, Status);
}

int CancelInsertion(int *Status, int WaitTime)
{
    return Move(3, Status);
}

int MF_Read(const char *pParameter, char *Res, int *Status, int WaitTime)
{
    char *block = Block(pParameter, Status);
    if (!block)
    {
        return 1;
    }
    strcpy(Res, block);
    return 0;
}

int MF_Write(const char *pParameter, const char *Data, int DataLen, int *Status, int WaitTime)
{
    char *block = Block(pParameter, Status);
    if (!block)
    {
        return 1;
    }
    snprintf(block, 33, "%.*s", DataLen, Data);
    return 0;
}

int MF_ChgPWD(const char *SectorAD, const char *CurrentPW, const char *NewPW, int *Status, int WaitTime)
{
    char k[64];
    int s = atoi(SectorAD);
    if (Ready(1, Status))
    {
        return 1;
    }
    Clean(k, CurrentPW);
    if ((unsigned)s > 15 || strcasecmp(k, card.key[s]))
    {
        return Fail(Status, 0);
    }
    Clean(card.key[s], NewPW);
    return Done(Status);
}
