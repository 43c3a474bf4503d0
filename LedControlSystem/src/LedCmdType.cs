namespace LedCommunication
{
    /// <summary>
    /// 命令字: byte 2 of a frame
    /// </summary>
    public enum LedCmdType
    {
        /// <summary>
        /// 寻卡: the find frame
        /// </summary>
        Welcome = 0x00,
        /// <summary>
        /// 读参数: a card's data on a serial port
        /// </summary>
        ReadVersion = 0x01,
        SET_IP = 0x02,
        SET_MACADDR = 0x03,
    }
}
