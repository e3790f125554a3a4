using System.Runtime.InteropServices;

namespace LinkToPCDLL.API
{
    /// <summary>
    /// Thin static binding to the native PCBDll.dll. It has no fields and no instance state, so
    /// creating an instance adds nothing, and every call goes straight to the library. The DLL is
    /// loaded on the first call to any of these methods, not when the class is referenced. A
    /// missing file therefore shows up then as DllNotFoundException, and a DLL whose bitness
    /// differs from the process shows up as BadImageFormatException. Every entry point returns an
    /// int, and the per-method headers give 0 as success. Most entry points also take a ref int
    /// Status, which the native side overwrites with a device state code. The return value and
    /// Status are separate results and need to be checked separately. WaitTime is handed through
    /// unchanged, and its unit and range are set by the native library, not by this class. No call
    /// here checks its arguments or wraps the native result.
    /// </summary>
    public class clsLinkToPCBDll_API
    {
        /// <summary>
        /// Raw command pass-through into the same native library. No CharSet is given, so .NET
        /// marshals both the string and the StringBuilder as ANSI text. Any non-ASCII character may
        /// then take more than one byte, and Command.Length need not equal the byte count the
        /// native side sees. That matters wherever CmdLen is meant as a byte length. Res is a
        /// buffer the native code writes into, and its size comes from the StringBuilder's
        /// Capacity. Build it with a capacity at least as large as the longest reply, because a
        /// reply longer than the capacity is written past the buffer. The same buffer rule applies
        /// to Res in Read and MF_Read. No SetLastError is set on any import here, so
        /// Marshal.GetLastWin32Error carries nothing from these calls. Only the int return value
        /// and the Status out-parameters report the outcome.
        /// </summary>
        [DllImport("PCBDll.dll")]
        public static extern  int SendCommand(string Command, int CmdLen, int WaitTime, System.Text.StringBuilder Res);
        //----------------------------------------------
        // 函  数：OpenCom
        // 功  能：连接卡机
        // 时  间：2016年6月7日
        // 参  数：bComId：串口
        //         bByteSize：4is usually chosen.
        //         bStopBits：0（...）
        //         bParity：Valid values are as follows:
        //		 	ODDPARITY Sets odd parity.
        //			EVENPARITY Sets even parity.
        //			MARKPARITY Sets mark parity.
        //			NOPARITY Disables parity checking.
        //			SPACEPARITY Sets space parity.
        //         dwBaudRate：9600
        // 返回值：成功为0
        //----------------------------------------------
        [DllImport("PCBDll.dll")]
        public static extern  int OpenCom(int bComId, int bByteSize, int bStopBits, int bParity, int dwBaudRate);
        //----------------------------------------------
        // 函  数：CloseCom
        // 时  间：2016年6月7日
        // 参  数：bComId：串口号 1，2，……
        // 返回值：成功返回0 
        //----------------------------------------------
        [DllImport("PCBDll.dll")]
        public static extern  int CloseCom(int bComId);
        //----------------------------------------------
        // 函  数：ReSet
        // 功  能：卡机复位
        // 时  间：2016年6月7日
        // 参  数：Status：状态（IN/OUT）
        //         WaitTime：（IN）
        // 返回值：成功为0   
        //----------------------------------------------
        [DllImport("PCBDll.dll")]
        public static extern  int ReSet(ref int Status, int WaitTime);
        //----------------------------------------------
        // 函  数：Read
        // 功  能：读卡卡号
        // 时  间：2016年6月7日
        // 参  数：CodeNum
        //         Res
        //         Status：状态
        //			0：ERROR   校验地址失败
        //			1：OK					成功
        //			2：NULL					无卡
        //			3：Lock					磁卡机卡吸入位置
        //			4：Escrow				磁卡机上出位置
        //			5：IM_Lock         免扣卡机卡吸入位置
        //			6：IM_Escrow					免扣卡机上出位置
        //			7：IC_Lock				ic位置
        //		 8：IC_Escrow			ic发出上出位置
        //         WaitTime
        // 返回值：成功为0
        //----------------------------------------------
        [DllImport("PCBDll.dll")]
        public static extern  int Read(byte CodeNum, System.Text.StringBuilder Res, ref int Status, int WaitTime);
        //----------------------------------------------
        // 函  数：SettingTrackBuf
        // 功  能：将磁轨内的数据写入磁卡机内存
        // 时  间：2016年6月7日
        // 参  数：Data：写入卡内数据
        //         DataLen：写入卡内数据的长度
        //         CodeNum：写入数据代号
        //			1：第一磁道
        //			2：第二磁道
        //			3：第三磁道
        //         Status：状态
        //         WaitTime：等待时间
        // 返回值：成功为0  
        //----------------------------------------------
        [DllImport("PCBDll.dll")]
        public static extern  int SettingTrackBuf(byte CodeNum, string Data, int DataLen, ref int Status, int WaitTime);
        //----------------------------------------------
        // 函  数：WriteTrack
        // 功  能：写磁卡
        // 时  间：2016年6月7日
        // 参  数：CodeNum：磁道号
        //			1：第一磁道
        //			2：第二磁道
        //			3：第三磁道
        //			4：第四磁道
        //         TrackNum：磁轨对应的磁道
        //         Status：状态
        //         WaitTime：等待时间
        // 返回值：成功为0
        //----------------------------------------------        
        [DllImport("PCBDll.dll")]
        public static extern  int WriteTrack(byte CodeNum, int TrackNum, ref int Status, int WaitTime);
        //----------------------------------------------
        // 函  数：EraseDischarge
        // 功  能：放弃卡
        // 时  间：2016年6月7日
        // 参  数：DischargerMethod：发卡方式
        //			0：退机前位置
        //			1：退机后位置
        //         Status：状态（闲置的就是Status了）
        //         WaitTime：等待时间
        // <returns>成功为0</returns>
        //----------------------------------------------          
        [DllImport("PCBDll.dll")]
        public static extern  int EraseDischarge(int DischargerMethod, ref int Status, int WaitTime);
        //----------------------------------------------
        // 函  数：SettingPrintChar
        // 功  能：将印刷文字内容输入到缓冲区
        // 时  间：2016年6月7日
        // 参  数：
        //			Arrangement：排列方式
        //				0：横排
        //				1：竖排
        //         X：排列起始位置 每个字坐标28个数
        //	    Y：排列起始位置 每个字坐标28个数
        //         Data：印刷内容
        //         Status：状态
        //         WaitTime：等待时间
        // 返回值：成功为0
        //----------------------------------------------      
        [DllImport("PCBDll.dll")]
        public static extern  int SettingPrintChar(int Arrangement, int X, int Y, string Data, ref int Status, int WaitTime);
        //----------------------------------------------
        // 函  数：PrintDischarge
        // 功  能：发卡印刷
        // 时  间：2016年6月7日
        // 参  数
        //			DischargerMethod：发卡方式
        //				0：退机前位置
        //				1：退机后位置
        //			Status：状态
        //         WaitTime：等待时间
        // 返回值：成功为0
        //----------------------------------------------   
        [DllImport("PCBDll.dll")]
        public static extern  int PrintDischarge(int DischargerMethod, ref int Status, int WaitTime);
        //--------------------------------------------------------------------------------
        // 函  数：ErasePrintDischarge310
        // 功  能：卡擦除（卡回收机），发卡打印
        // 时  间：2016年6月7日
        // 参  数:  
        // DischargerMethod：发卡
        //		0：退机前位置回卡电机在退机前位置
        //		1：退机后位置回卡电机在退机后位置
        //	ErasingMethod：擦除
        //		0：正常擦除
        //		2：强行擦除
        //	PrintMethod：打印
        //		0：正常打印 请在执行动作前，先执行“将印刷文字内容输入到缓冲区”的指令
        //		1：跳过印刷动作
        //		2：印刷失败的场合，丢弃卡，然后给印刷胶片分配新的通过的内腔面积
        //		3：不发行，丢弃卡，给印刷胶片分配新的通过的内腔面积
        //		4：不发行，丢弃卡，没有复活印刷胶片分配给新的通过的内腔面积
        //	Status：状态
        //		0：ERROR   校验地址失败
        //		1：OK					成功
        //		2：NULL					无卡
        //		3：Lock				IC位置
        //		4：Escrow				卡传出位置
        //		5：Rear					预备位置
        //		6：CD					磁卡机卡吸入位置
        //    WaitTime参数：等待时间
        // 返回值：成功为0	
        //--------------------------------------------------------------------------------
        [DllImport("PCBDll.dll")]
        public static extern  int ErasePrintDischarge310(int DischargerMethod, int ErasingMethod, int PrintMethod, ref int Status, int WaitTime);
        //----------------------------------------------
        // 函　数:DischargeCard
        // 功  能：CD杆 IC杆卡片回收
        // 时  间：2016年6月7日
        // 参  数:  DischargeMethod：退卡
        //				0：退机前位置
        //				1：退机后位置
        //			Status：状态
        //				0：ERROR   校验地址失败
        //				1：OK					成功
        //				2：NULL					无卡
        //				3：Lock				IC位置
        //				4：Escrow				卡传出位置
        //				5：Rear					预备位置
        //				6：CD					磁卡机卡吸入位置
        // 返回值：成功为0 
        //----------------------------------------------
        [DllImport("PCBDll.dll")]
        public static extern  int DischargeCard(int DischargeMethod, ref int Status, int WaitTime);
        //----------------------------------------------
        // 函  数：CardRearSide
        // 功  能：传出卡（到预备位置）
        // 时  间：2016年6月7日
        // 参  数：Status：状态
        // 返回值：成功为0   
        //----------------------------------------------
        [DllImport("PCBDll.dll")]
        public static extern  int CardRearSide(ref int Status, int WaitTime);
        //----------------------------------------------
        // 函  数：CardFrontSide
        // 功  能：发出卡（到CD位置）
        // 时  间：2016年6月7日
        // 参  数：Status：状态
        //----------------------------------------------
        [DllImport("PCBDll.dll")]
        public static extern  int CardFrontSide(ref int Status, int WaitTime);
        //----------------------------------------------
        // 函  数：CancelRemoval
        // 功  能：将卡放回C.D杆位置
        // 时  间：2016年6月7日
        // <param name="Status">返回状态</param>
        // <param name="WaitTime">等待时间</param>
        // <returns>成功返回0 </returns>
        //----------------------------------------------
        [DllImport("PCBDll.dll")]
        public static extern  int CancelRemoval(ref int Status, int WaitTime);
        //----------------------------------------------
        /// <summary>
        /// 函  数：CancelInsertion
        /// 功  能：将卡放回IC杆
        /// 时  间：2016年6月7日
        /// </summary>
        /// <param name="Status">状态</param>
        /// <param name="WaitTime">等待时间</param>
        /// <returns>成功返回0 </returns>
        //----------------------------------------------
        [DllImport("PCBDll.dll")]
        public static extern  int CancelInsertion(ref int Status, int WaitTime);
        //--------------------------------------------------------------------
        // 函  数：MF_Read
        // 功  能：MIFARE读取
        // 时  间：2016年6月7日
        // 参  数：pParameter：读取参数 00000cccccbtt/ 5bytef
        //                      5byte‘f’为ff ff ff ff ff
        //			cccc：目标扇区地址
        //			b：先复数扇区地址
        //			tt:扇区内分块地址
        //         Res：读取到的数据
        // 		Status：状态（0：ERROR 1：OK 2：NULL 3：Lock 4：Escrow）
        //      WaitTime:等待时间
        // 返回值：成功为0
        //----------------------------------------------
        [DllImport("PCBDll.dll")]
        public static extern  int MF_Read(string pParameter, System.Text.StringBuilder Res, ref int Status, int WaitTime);
        //--------------------------------------------------------------------
        // 函  数：MF_Write
        // 功  能：MIFARE写入
        // 时  间：2016年6月7日
        // 参  数：pParameter：写入参数 0000........cccc/ b/ tt/ 5byte
        //				5byte为ff ff ff ff ff
        //			cccc：目标扇区地址
        //			b：先复数扇区地址
        //			tt:扇区内分块地址
        //         Data：写入数据
        //         DataLen：写入数据长度
        //         Status：状态
        //         WaitTime：等待时间
        // 返回值：成功为0
        //----------------------------------------------
        [DllImport("PCBDll.dll")]
        public static extern  int MF_Write(string pParameter, string Data, int DataLen, ref int Status, int WaitTime);
        //--------------------------------------------------------------------
        // 函  数：MF_ChgPWD
        // 功  能：mifere密码修改
        // 时  间：2016年6月7日
        // 参  数：SectorAD扇区地址
        //         CurrentPW当前密码
        //			NewPW：新密码
        //			Status：状态
        //         WaitTime：等待时间
        // 返回值：成功为0
        //----------------------------------------------
        [DllImport("PCBDll.dll")]
        public static extern  int MF_ChgPWD(string SectorAD, string CurrentPW, string NewPW, ref int Status, int WaitTime);
    }
}
