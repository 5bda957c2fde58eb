namespace TELVEVIO.InfoPlatform.Core.Extensibility
{
    /// <summary>
    /// Access to an item that bypasses the checks of its public members.
    /// </summary>
    public interface IItemSystemAccess
    {
        bool IsPersisted { get; }

        void SetPropValue(string propertyName, object value);
    }
}
