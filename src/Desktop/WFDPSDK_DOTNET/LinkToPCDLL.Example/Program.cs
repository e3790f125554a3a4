/*
 * Runs one kiosk round against the card machine in a fixed order. It opens the port given as the
 * first argument, resets, loads the second argument into the track 2 buffer, writes it and reads
 * it back, then writes and reads the same text in one MIFARE block. Finally it prints the third
 * argument, issues the card and closes the port. Each step prints its return code and the Status
 * it left.
 */
using System;
using System.Text;
using LinkToPCDLL.API;

namespace LinkToPCDLL.Example
{
    //----------------------------------------------
    // 功  能：售卡亭的一轮：打开串口，复位，写读第二磁道的卡号，
    //         MIFARE 写读一块，印刷文字并发卡，关闭串口
    // 参  数：串口号 卡号 印刷文字
    //----------------------------------------------
    class Program
    {
        static void Main(string[] args)
        {
            // args[0] must be an integer; a missing or non-numeric value throws before the port is
            // touched.
            int port = int.Parse(args[0]);
            int status = 0;
            int ret;
            StringBuilder res = new StringBuilder(256);

            Console.WriteLine($"OpenCom: {clsLinkToPCBDll_API.OpenCom(port, 4, 0, 0, 9600)}");
            ret = clsLinkToPCBDll_API.ReSet(ref status, 3000);
            Console.WriteLine($"ReSet: {ret} Status {status}");
            ret = clsLinkToPCBDll_API.SettingTrackBuf(2, args[1], args[1].Length, ref status, 3000);
            Console.WriteLine($"SettingTrackBuf: {ret} Status {status}");
            ret = clsLinkToPCBDll_API.WriteTrack(2, 2, ref status, 3000);
            Console.WriteLine($"WriteTrack: {ret} Status {status}");
            ret = clsLinkToPCBDll_API.Read(2, res, ref status, 3000);
            Console.WriteLine($"Read: {ret} Status {status} {res}");
            ret = clsLinkToPCBDll_API.MF_Write("0001000/FFFFFFFFFF", args[1], args[1].Length, ref status, 3000);
            Console.WriteLine($"MF_Write: {ret} Status {status}");
            ret = clsLinkToPCBDll_API.MF_Read("0001000/FFFFFFFFFF", res, ref status, 3000);
            Console.WriteLine($"MF_Read: {ret} Status {status} {res}");
            ret = clsLinkToPCBDll_API.SettingPrintChar(0, 28, 28, args[2], ref status, 3000);
            Console.WriteLine($"SettingPrintChar: {ret} Status {status}");
            ret = clsLinkToPCBDll_API.PrintDischarge(0, ref status, 3000);
            Console.WriteLine($"PrintDischarge: {ret} Status {status}");
            // The port is closed even if an earlier step failed, because no return code stops the
            // sequence.
            Console.WriteLine($"CloseCom: {clsLinkToPCBDll_API.CloseCom(port)}");
        }
    }
}
