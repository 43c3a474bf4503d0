namespace LedCommunication
{
    /// <summary>
    /// A card's short find answer; Done once the find has read it
    /// </summary>
    public class UDPSourceData
    {
        public byte[] Data;
        public bool Done;

        public UDPSourceData(byte[] pData)
        {
            Data = pData;
        }
    }
}
