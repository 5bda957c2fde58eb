namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// A value of an enumeration type.
    /// </summary>
    public interface IEnumValue
    {
        string Name { get; }

        string Description { get; }

        int IntValue { get; }
    }
}
