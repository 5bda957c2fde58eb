namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// A value of an enum type, with its number.
    /// </summary>
    internal class EnumValueImpl : ItemImpl, IEnumValue
    {
        public int IntValue
        {
            get { return (int)this["Value"]; }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
