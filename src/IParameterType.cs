/*
 * Declares an operation parameter; the Internal property type classes also implement parameter
 * interfaces, so one object serves both roles.
 */
using TELVEVIO.InfoPlatform.Core.Interface;

namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// A parameter of an operation.
    /// </summary>
    public interface IParameterType
    {
        string Name { get; }

        string DisplayName { get; set; }

        string Description { get; set; }

        object DefaultValue { get; }

        IDataType DataType { get; }

        ParameterDirection Direction { get; set; }
    }
}
