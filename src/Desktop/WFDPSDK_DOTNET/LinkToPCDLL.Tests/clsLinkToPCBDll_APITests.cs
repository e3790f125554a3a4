/*
 * Exercises each card-machine call through the static API and checks two results of each call: the
 * return code, where zero means success and nonzero means refusal, and the Status it leaves. xUnit
 * builds a new instance for every test, so the constructor opens port 1 and resets before each
 * test, and Dispose closes the port after it. No test can therefore see another test's buffers or
 * card position. Every refused call here leaves Status at 0.
 */
using System;
using System.Text;
using Xunit;
using static LinkToPCDLL.API.clsLinkToPCBDll_API;

namespace LinkToPCDLL.Tests
{
    //----------------------------------------------
    // 每项作业一个测试，经 clsLinkToPCBDll_API 到 stubs/ 中 PCBDll.dll 的替身
    // 替身每个进程只有一台卡机：测试都在这一个类里，不并行执行
    // 每个测试前：打开串口 1，复位（无卡时送入空白卡）
    //----------------------------------------------
    public class clsLinkToPCBDll_APITests : IDisposable
    {
        /// <summary>
        /// Each call that takes Status by ref overwrites it, so each assertion checks the value
        /// left by the call just before it.
        /// </summary>
        private int Status;
        /// <summary>
        /// Read, MF_Read and SendCommand all reuse Res, and its content is checked only right after
        /// a call that succeeded.
        /// </summary>
        private readonly StringBuilder Res = new StringBuilder(256);

        public clsLinkToPCBDll_APITests()
        {
            Assert.Equal(0, OpenCom(1, 4, 0, 0, 9600));
            Assert.Equal(0, ReSet(ref Status, 1000));
            Assert.Equal(1, Status);
        }

        public void Dispose()
        {
            // The return code is ignored because the CloseCom test has already closed port 1 by
            // the time Dispose runs.
            CloseCom(1);
        }

        [Fact]
        public void CloseCom_closes_the_port_and_calls_fail_while_it_is_closed()
        {
            // Port 2 was never opened, so closing it is refused.
            Assert.NotEqual(0, CloseCom(2));
            Assert.Equal(0, CloseCom(1));
            Assert.NotEqual(0, ReSet(ref Status, 1000));
            Assert.Equal(0, Status);
            Assert.NotEqual(0, SendCommand("DC", 2, 1000, Res));
            Assert.NotEqual(0, OpenCom(0, 4, 0, 0, 9600));
        }

        [Fact]
        public void SendCommand_gives_the_reply()
        {
            Assert.Equal(0, SendCommand("DC0123", 4, 1000, Res));
            // With length 4, sending DC0123 leaves DC01 in Res.
            Assert.Equal("DC01", Res.ToString());
        }

        [Fact]
        public void ReSet_feeds_a_blank_card_when_none_is_in_and_empties_the_buffers()
        {
            Assert.Equal(0, SettingTrackBuf(1, "A", 1, ref Status, 1000));
            Assert.Equal(0, ErasePrintDischarge310(0, 0, 3, ref Status, 1000));
            // After ErasePrintDischarge310 with these arguments, Read is refused and Status
            // becomes 2.
            Assert.NotEqual(0, Read(1, Res, ref Status, 1000));
            Assert.Equal(2, Status);
            // ReSet clears the A set into the track 1 buffer above, so the later write stores
            // nothing and Read returns an empty string.
            Assert.Equal(0, ReSet(ref Status, 1000));
            Assert.Equal(0, WriteTrack(1, 1, ref Status, 1000));
            Assert.Equal(0, Read(1, Res, ref Status, 1000));
            Assert.Equal("", Res.ToString());
        }

        [Fact]
        public void WriteTrack_then_Read_gives_the_card_number()
        {
            // The length 16 cuts the 17-character text, so the trailing = is never written and
            // Read returns only the 16 digits.
            Assert.Equal(0, SettingTrackBuf(2, "6228480012345678=", 16, ref Status, 1000));
            Assert.Equal(0, WriteTrack(2, 2, ref Status, 1000));
            Assert.Equal(0, Read(2, Res, ref Status, 1000));
            Assert.Equal(1, Status);
            Assert.Equal("6228480012345678", Res.ToString());
            Assert.NotEqual(0, WriteTrack(2, 5, ref Status, 1000));
            Assert.Equal(0, Status);
        }

        [Fact]
        public void PrintDischarge_issues_the_card_and_refuses_an_empty_print_buffer()
        {
            Assert.Equal(0, SettingPrintChar(0, 28, 56, "粤B12345", ref Status, 1000));
            // A successful print uses up the print buffer, so the second PrintDischarge has
            // nothing to print and is refused.
            Assert.Equal(0, PrintDischarge(0, ref Status, 1000));
            Assert.Equal(4, Status);
            Assert.NotEqual(0, PrintDischarge(1, ref Status, 1000));
            Assert.Equal(0, Status);
        }

        [Fact]
        public void EraseDischarge_erases_the_tracks_and_gives_the_card_up()
        {
            Assert.Equal(0, SettingTrackBuf(1, "A", 1, ref Status, 1000));
            Assert.Equal(0, WriteTrack(1, 1, ref Status, 1000));
            Assert.Equal(0, EraseDischarge(1, ref Status, 1000));
            Assert.Equal(5, Status);
            // EraseDischarge wiped the A written to track 1, so the read succeeds but returns an
            // empty string.
            Assert.Equal(0, Read(1, Res, ref Status, 1000));
            Assert.Equal("", Res.ToString());
        }

        [Fact]
        public void ErasePrintDischarge310_erases_prints_and_issues_or_discards()
        {
            Assert.NotEqual(0, ErasePrintDischarge310(0, 0, 0, ref Status, 1000));
            Assert.Equal(0, Status);
            Assert.Equal(0, SettingTrackBuf(3, "A", 1, ref Status, 1000));
            Assert.Equal(0, WriteTrack(3, 3, ref Status, 1000));
            Assert.Equal(0, SettingPrintChar(1, 0, 0, "A", ref Status, 1000));
            // This single call erases track 3 and uses up the print buffer: Read then returns
            // empty, and PrintDischarge is refused.
            Assert.Equal(0, ErasePrintDischarge310(0, 2, 0, ref Status, 1000));
            Assert.Equal(4, Status);
            Assert.Equal(0, Read(3, Res, ref Status, 1000));
            Assert.Equal("", Res.ToString());
            Assert.NotEqual(0, PrintDischarge(0, ref Status, 1000));
            Assert.Equal(0, ErasePrintDischarge310(1, 0, 4, ref Status, 1000));
            Assert.Equal(2, Status);
        }

        [Fact]
        public void DischargeCard_takes_the_card_back()
        {
            Assert.Equal(0, DischargeCard(1, ref Status, 1000));
            Assert.Equal(5, Status);
        }

        [Fact]
        public void CardRearSide_and_CardFrontSide_move_the_card()
        {
            Assert.Equal(0, CardRearSide(ref Status, 1000));
            Assert.Equal(5, Status);
            Assert.Equal(0, CardFrontSide(ref Status, 1000));
            Assert.Equal(6, Status);
        }

        [Fact]
        public void CancelRemoval_and_CancelInsertion_put_the_card_back()
        {
            Assert.Equal(0, CancelRemoval(ref Status, 1000));
            Assert.Equal(6, Status);
            Assert.Equal(0, CancelInsertion(ref Status, 1000));
            Assert.Equal(3, Status);
        }

        [Fact]
        public void MF_Write_then_MF_Read_gives_the_block_and_a_wrong_key_is_refused()
        {
            Assert.Equal(0, MF_Write("0001002/FFFFFFFFFF", "00112233445566778899AABBCCDDEEFF", 32, ref Status, 1000));
            // The spaced, lowercase address reaches the same block as 0001002/FFFFFFFFFF, so the
            // data written above reads back unchanged.
            Assert.Equal(0, MF_Read("0001/ 0/ 02/ ff ff ff ff ff", Res, ref Status, 1000));
            Assert.Equal(1, Status);
            Assert.Equal("00112233445566778899AABBCCDDEEFF", Res.ToString());
            Assert.NotEqual(0, MF_Read("0001002/A0A1A2A3A4", Res, ref Status, 1000));
            Assert.Equal(0, Status);
        }

        [Fact]
        public void MF_ChgPWD_changes_the_key_only_from_the_current_one()
        {
            // A change from a key that is not the current one is refused. After the change, the
            // old FFFFFFFFFF key fails and only A0A1A2A3A4 opens the block.
            Assert.NotEqual(0, MF_ChgPWD("2", "A0A1A2A3A4", "A0A1A2A3A4", ref Status, 1000));
            Assert.Equal(0, Status);
            Assert.Equal(0, MF_ChgPWD("2", "FFFFFFFFFF", "A0A1A2A3A4", ref Status, 1000));
            Assert.NotEqual(0, MF_Read("0002000/FFFFFFFFFF", Res, ref Status, 1000));
            Assert.Equal(0, MF_Read("0002000/A0A1A2A3A4", Res, ref Status, 1000));
        }
    }
}
