namespace LedControl
{
    /// <summary>
    /// How the computer reaches a card
    /// </summary>
    public enum LedPortType
    {
        Serial,
        Ethernet,
    }
}
