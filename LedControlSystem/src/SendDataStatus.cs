/*
 * Defines the send-data status enum with two explicitly numbered members, Generate as 0 and
 * Sending as 1.
 */
using System.Windows.Forms;
using LedControl;
using LedCommunication;
using LedResources;

namespace LedControlSystem
{
    /// <summary>
    /// 发送数据状态
    /// </summary>
    public enum SendDataStatus
    {
        Generate = 0,
        Sending = 1,
    }
}
