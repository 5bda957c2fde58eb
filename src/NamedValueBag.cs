using System;
using System.Collections.Generic;

namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// Property values by property name, given to a new item.
    /// </summary>
    public class NamedValueBag : Dictionary<string, object>
    {
        public NamedValueBag()
            : base(StringComparer.OrdinalIgnoreCase)
        {
        }
    }
}
