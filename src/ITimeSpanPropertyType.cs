namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// A property type whose values are of the TimeSpan data type.
    /// </summary>
    public interface ITimeSpanPropertyType : IPropertyType
    {
    }
}
